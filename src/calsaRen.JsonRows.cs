/*
 * Turns the values in _variables, each either a single string or a List<string>, into text rows
 * held as StringBuilders, mostly as comma-separated "key":value pairs. For a list variable, entry
 * i goes to row i, and rows are added when the list is longer than the row list. A single string
 * goes to row 0 in the typed appenders, or to every row in AppendToEach and AppendNamedValues, and
 * one row meeting a longer list fans out into one copy per value. Filled rows can be nested under
 * a name in other rows with MergeColumns, closed into objects, or written as a bracketed array
 * onto a larger builder. AppendVariable and FillNameValues read the same store into a single
 * builder or a NameValueCollection instead of rows.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace calsaRen
{
    public partial class calsaRen
    {
        /// <summary>
        /// Appends prefix and the values stored under key and otherKey, joined by string-table
        /// pieces, to builder. It writes only when both keys exist and both values have the same
        /// one of the two handled types. A string paired with a list writes nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private StringBuilder AppendVariable(StringBuilder builder, string prefix, string key, string otherKey)
        {
            // The string-table separator goes in only when the builder already holds text, so the
            // first appended entry has no leading separator.
            string separator = "";
            if (builder.ToString() != "")
            {
                separator = ResourceStrings.StringTable.eHJNYN113(1298);
            }
            if (_variables.ContainsKey(key) && _variables.ContainsKey(otherKey))
            {
                // Types are compared exactly with GetType, so values of any other type, including
                // subclasses of List<string>, fall through both branches and nothing is appended.
                if (_variables[key].GetType() == typeof(string) && _variables[otherKey].GetType() == typeof(string))
                {
                    builder.Append(separator).Append(prefix);
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(1304)).Append((string)_variables[key]);
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(1310)).Append((string)_variables[otherKey]);
                }
                else if (_variables[key].GetType() == typeof(List<string>) && _variables[otherKey].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    // Both lists must be non-empty, and only entry 0 of each is used. For key
                    // ["a","b"] and otherKey ["c"], only "a" and "c" are written.
                    if (((List<string>)_variables[otherKey]).Count > 0)
                    {
                        builder.Append(separator).Append(prefix);
                        builder.Append(ResourceStrings.StringTable.eHJNYN113(1316)).Append(((List<string>)_variables[key])[0]);
                        builder.Append(ResourceStrings.StringTable.eHJNYN113(1322)).Append(((List<string>)_variables[otherKey])[0]);
                    }
                }
            }
            // The same builder that was passed in is returned, so calls can be chained on it.
            return builder;
        }
        /// <summary>
        /// Appends text to sb unchanged and returns the same builder for chaining.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private StringBuilder AppendText(StringBuilder sb, string text)
        {
            sb.Append(text);
            return sb;
        }
        /// <summary>
        /// Appends the raw value of key to rows, with no separator or key name. Callers must keep
        /// the returned list, because the fan-out case returns a new list and leaves the input list
        /// as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendToEach(List<StringBuilder> rows, string key)
        {
            if (_variables.ContainsKey(key))
            {
                // A single string is appended to every row. With rows ["a","b"] and value "x", the
                // result is ["ax","bx"].
                if (_variables[key].GetType() == typeof(string))
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].Append((string)_variables[key]);
                    }
                    return rows;
                }
                else if (_variables[key].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    List<string> values = (List<string>)_variables[key];
                    // A one-entry list behaves exactly like a plain string and is appended to
                    // every row.
                    if (values.Count == 1)
                    {
                        for (int i = 0; i < rows.Count; i++)
                        {
                            rows[i].Append(values[0]);
                        }
                        return rows;
                    }
                    else if (rows.Count == 1)
                    {
                        // One row and several values fan out. rows ["a"] with values ["x","y"]
                        // gives a new list ["ax","ay"]. rows[0] is copied into each new builder
                        // and is not itself changed.
                        List<StringBuilder> fannedRows = new List<StringBuilder>();
                        for (int i = 0; i < values.Count; i++)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append(rows[0]);
                            sb.Append(values[i]);
                            fannedRows.Add(sb);
                        }
                        return fannedRows;
                    }
                    else
                    {
                        // Otherwise values pair with rows by index. With 3 rows and 2 values, row
                        // 2 is left unchanged. With 2 rows and 3 values, the third value is
                        // dropped.
                        for (int i = 0; i < values.Count; i++)
                        {
                            if (i < rows.Count)
                            {
                                rows[i].Append(values[i]);
                            }
                        }
                        return rows;
                    }
                }
            }
            // A missing key or an empty list leaves rows untouched.
            return rows;
        }
        /// <summary>
        /// Like AppendToEach, but each row gets key:value, written exactly so with no quotes. The
        /// same cases decide which rows get which value: single value to all rows, fan-out from one
        /// row, or pairing by index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendNamedValues(List<StringBuilder> rows, string key)
        {
            if (_variables.ContainsKey(key))
            {
                // Example: rows ["", "id:1"], key "n" and value "5" give ["n:5", "id:1,n:5"].
                if (_variables[key].GetType() == typeof(string))
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        // The "," separator is written only when the row already has content,
                        // so the first key:value pair of a row has no leading comma.
                        string separator = ",";
                        if (rows[i].Length == 0)
                        {
                            separator = "";
                        }
                        rows[i].Append(separator).Append(key);
                        rows[i].Append(":").Append((string)_variables[key]);
                    }
                    return rows;
                }
                else if (_variables[key].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    // With a one-entry list, entry 0 is written to every row, the same as the
                    // string case.
                    List<string> values = (List<string>)_variables[key];
                    if (values.Count == 1)
                    {
                        for (int i = 0; i < rows.Count; i++)
                        {
                            string separator = ",";
                            if (rows[i].Length == 0)
                            {
                                separator = "";
                            }
                            rows[i].Append(separator).Append(key);
                            rows[i].Append(":").Append(values[0]);
                        }
                        return rows;
                    }
                    else if (rows.Count == 1)
                    {
                        // This fans out like AppendToEach. The separator test reads rows[0] each
                        // time, and since the new builders are separate copies, every copy gets the
                        // same separator.
                        List<StringBuilder> fannedRows = new List<StringBuilder>();
                        for (int i = 0; i < values.Count; i++)
                        {
                            string separator = ",";
                            if (rows[0].Length == 0)
                            {
                                separator = "";
                            }
                            StringBuilder sb = new StringBuilder();
                            sb.Append(rows[0]);
                            sb.Append(separator).Append(key);
                            sb.Append(":").Append(values[i]);
                            fannedRows.Add(sb);
                        }
                        return fannedRows;
                    }
                    else
                    {
                        // Values beyond the last row are dropped, and rows beyond the last value
                        // get nothing for this key.
                        for (int i = 0; i < values.Count; i++)
                        {
                            if (i < rows.Count)
                            {
                                string separator = ",";
                                if (rows[i].Length == 0)
                                {
                                    separator = "";
                                }
                                rows[i].Append(separator).Append(key);
                                rows[i].Append(":").Append(values[i]);
                            }
                        }
                        return rows;
                    }
                }
            }
            return rows;
        }
        /// <summary>
        /// Appends the same text to every row in place. An empty list is a no-op.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendToAll(List<StringBuilder> rows, string text)
        {
            foreach (StringBuilder sb in rows)
            {
                sb.Append(text);
            }
            return rows;
        }
        /// <summary>
        /// Copies the value of key into nvc under the same name. A list contributes only its first
        /// entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private System.Collections.Specialized.NameValueCollection FillNameValues(System.Collections.Specialized.NameValueCollection nvc, string key)
        {
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    // NameValueCollection.Set replaces any values already stored under key rather
                    // than adding another one.
                    nvc.Set(key, (string)_variables[key]);
                }
                else if (_variables[key].GetType() == typeof(List<string>))
                {
                    List<string> values = (List<string>)_variables[key];
                    // An empty list leaves nvc unchanged, so a value set there earlier survives.
                    if (values.Count > 0)
                    {
                        nvc.Set(key, values[0]);
                    }
                }
            }

            return nvc;
        }
        /// <summary>
        /// Writes "key":true into rows whose matching value is exactly "true" or "True". Any other
        /// text, including "TRUE" or "false", writes nothing. Rows are added as needed, and the
        /// list passed in is changed and returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendEmptyValues(List<StringBuilder> rows, string key)
        {
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(List<string>))
                {
                    List<string> values = (List<string>)_variables[key];
                    // New rows are added at the end, not at position i. For values
                    // ["true","no","True"] and one row, row 0 gets the flag and entry 2 becomes
                    // row 1, because entry 1 was skipped.
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (values[i] == "true" || values[i] == "True")
                        {
                            // Entry i belongs to row i. When there is no row i yet, a new row is
                            // appended, so the list can grow while it is being filled.
                            if (i < rows.Count)
                            {
                                if (rows[i].Length > 0)
                                {
                                    rows[i].Append(",");
                                }
                                // The flag is written as the JSON literal true, whichever of the
                                // two texts is stored.
                                rows[i].Append("\"").Append(key).Append("\":true");
                            }
                            else
                            {
                                rows.Add(new StringBuilder("\"").Append(key).Append("\":true"));
                            }
                        }
                    }
                }
                else if (_variables[key].GetType() == typeof(string))
                {
                    // A plain string value affects only row 0. If there are no rows, it starts a
                    // new one.
                    string value = (string)_variables[key];
                    if (value == "true" || value == "True")
                    {
                        if (0 < rows.Count)
                        {
                            if (rows[0].Length > 0)
                            {
                                rows[0].Append(",");
                            }
                            rows[0].Append("\"").Append(key).Append("\":true");
                        }
                        else
                        {
                            rows.Add(new StringBuilder("\"").Append(key).Append("\":true"));
                        }
                    }
                }
            }
            return rows;
        }
        /// <summary>
        /// Writes "key":number for values that parse as a double. Text that does not parse is
        /// skipped, with no output and no new row. Entry i goes to row i, and a row is added when
        /// there is none at that index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendNumericValues(List<StringBuilder> rows, string key)
        {
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                List<string> values = (List<string>)_variables[key];
                for (int i = 0; i < values.Count; i++)
                {
                    double number;
                    // double.TryParse here reads the text with the current culture. So "1,5" can
                    // mean 1.5 on one machine and 15 on another before the number is written out
                    // invariantly.
                    if (double.TryParse(values[i], out number))
                    {
                        if (i < rows.Count)
                        {
                            if (rows[i].Length > 0)
                            {
                                rows[i].Append(",");
                            }
                            // The number is unquoted. It is written from the double with the
                            // invariant culture, so its text form has a decimal point whatever
                            // the input looked like.
                            rows[i].Append("\"").Append(key).Append("\":").Append(number.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            rows.Add(new StringBuilder("\"").Append(key).Append("\":").Append(number.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                string value = (string)_variables[key];
                double number;
                // A single string value parses once and goes into row 0, or into a new first row
                // when the list is empty.
                if (double.TryParse(value, out number))
                {
                    if (0 < rows.Count)
                    {
                        if (rows[0].Length > 0)
                        {
                            rows[0].Append(",");
                        }
                        rows[0].Append("\"").Append(key).Append("\":").Append(number.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        rows.Add(new StringBuilder("\"").Append(key).Append("\":").Append(number.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                }
            }
            return rows;
        }
        /// <summary>
        /// Same row placement as AppendNumericValues, but each value must parse as an int and is
        /// written without a decimal part.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendIntegerValues(List<StringBuilder> rows, string key)
        {
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                List<string> values = (List<string>)_variables[key];
                for (int i = 0; i < values.Count; i++)
                {
                    int number;
                    // int.TryParse rejects "3.5" and values outside the int range such as
                    // "3000000000", so those entries write nothing.
                    if (int.TryParse(values[i], out number))
                    {
                        if (i < rows.Count)
                        {
                            if (rows[i].Length > 0)
                            {
                                rows[i].Append(",");
                            }
                            rows[i].Append("\"").Append(key).Append("\":").Append(number);
                        }
                        else
                        {
                            rows.Add(new StringBuilder("\"").Append(key).Append("\":").Append(number));
                        }
                    }
                }
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                string value = (string)_variables[key];
                int number;
                if (int.TryParse(value, out number))
                {
                    if (0 < rows.Count)
                    {
                        if (rows[0].Length > 0)
                        {
                            rows[0].Append(",");
                        }
                        rows[0].Append("\"").Append(key).Append("\":").Append(number);
                    }
                    else
                    {
                        rows.Add(new StringBuilder("\"").Append(key).Append("\":").Append(number));
                    }
                }
            }
            return rows;
        }
        /// <summary>
        /// Writes every value as a quoted JSON string "key":"value", with no parsing and no filter.
        /// An empty or null entry still writes "key":"". Each list entry i goes to row i, and a
        /// plain string goes to row 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendListValues(List<StringBuilder> rows, string key)
        {
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                List<string> values = (List<string>)_variables[key];
                for (int i = 0; i < values.Count; i++)
                {
                    // Every entry writes something, so when this list is longer than rows, each
                    // extra entry adds exactly one row and indices stay aligned.
                    if (i < rows.Count)
                    {
                        if (rows[i].Length > 0)
                        {
                            rows[i].Append(",");
                        }
                        // The value is quoted and escaped, so quotes and backslashes in it do not
                        // end the string.
                        rows[i].Append("\"").Append(key).Append("\":\"").Append(EscapeJsonText(values[i])).Append("\"");
                    }
                    else
                    {
                        rows.Add(new StringBuilder("\"").Append(key).Append("\":\"").Append(EscapeJsonText(values[i])).Append("\""));
                    }
                }
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                // The plain string case always writes into row 0, or creates it when rows is
                // empty.
                string value = (string)_variables[key];
                if (0 < rows.Count)
                {
                    if (rows[0].Length > 0)
                    {
                        rows[0].Append(",");
                    }
                    rows[0].Append("\"").Append(key).Append("\":\"").Append(EscapeJsonText(value)).Append("\"");
                }
                else
                {
                    rows.Add(new StringBuilder("\"").Append(key).Append("\":\"").Append(EscapeJsonText(value)).Append("\""));
                }
            }
            return rows;
        }
        /// <summary>
        /// Builds "name":"value" pairs from two parallel variables: names come from nameKey and
        /// values from valueKey, matched by index. Both must be lists, or both plain strings, or
        /// nothing is written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> AppendPairedValues(List<StringBuilder> rows, string nameKey, string valueKey)
        {
            if (_variables.ContainsKey(nameKey) && _variables[nameKey].GetType() == typeof(List<string>) && _variables.ContainsKey(valueKey) && _variables[valueKey].GetType() == typeof(List<string>))
            {
                List<string> names = (List<string>)_variables[nameKey];
                List<string> values = (List<string>)_variables[valueKey];
                // The loop runs over the name list, and each name is paired with the value at the
                // same index. Names past the end of the value list have no value.
                for (int i = 0; i < names.Count; i++)
                {
                    // A pair is written only when both sides are non-empty. With names
                    // ["a","","c"] and values ["1","2"], only "a":"1" is written: entry 1 has an
                    // empty name and entry 2 has no value.
                    if (i < values.Count && !String.IsNullOrEmpty(names[i]) && !String.IsNullOrEmpty(values[i]))
                    {
                        if (i < rows.Count)
                        {
                            if (rows[i].Length > 0)
                            {
                                rows[i].Append(",");
                            }
                            rows[i].Append("\"").Append(EscapeJsonText(names[i])).Append("\":\"").Append(EscapeJsonText(values[i])).Append("\"");
                        }
                        else
                        {
                            rows.Add(new StringBuilder("\"").Append(EscapeJsonText(names[i])).Append("\":\"").Append(EscapeJsonText(values[i])).Append("\""));
                        }
                    }
                }
            }
            else if (_variables.ContainsKey(nameKey) && _variables[nameKey].GetType() == typeof(string) && _variables.ContainsKey(valueKey) && _variables[valueKey].GetType() == typeof(string))
            {
                // Both strings must be non-empty, and the pair goes into row 0 or a new first row.
                string name = (string)_variables[nameKey];
                string value = (string)_variables[valueKey];
                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(value))
                {
                    if (0 < rows.Count)
                    {
                        if (rows[0].Length > 0)
                        {
                            rows[0].Append(",");
                        }
                        rows[0].Append("\"").Append(EscapeJsonText(name)).Append("\":\"").Append(EscapeJsonText(value)).Append("\"");
                    }
                    else
                    {
                        rows.Add(new StringBuilder("\"").Append(EscapeJsonText(name)).Append("\":\"").Append(EscapeJsonText(value)).Append("\""));
                    }
                }
            }
            return rows;
        }
        /// <summary>
        /// Nests columns[i] under name in rows[i]. The column text is appended as the value with no
        /// quoting, so it should already be a JSON value such as a braced object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> MergeColumns(List<StringBuilder> rows, string name, List<StringBuilder> columns)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                // Empty columns are skipped, and the row is left without that name.
                if (i < columns.Count && columns[i].Length > 0)
                {
                    if (rows[i].Length > 0)
                    {
                        rows[i].Append(",\"").Append(name).Append("\":").Append(columns[i]);
                    }
                    else
                    {
                        rows[i].Append("\"").Append(name).Append("\":").Append(columns[i]);
                    }
                }
            }
            // Columns past the last row become new rows. Empty ones are skipped, so with one row
            // and columns ["{a}","","{b}"], "{b}" lands in row 1, not row 2.
            if (columns.Count > rows.Count)
            {
                for (int i = rows.Count; i < columns.Count; i++)
                {
                    if (columns[i].Length > 0)
                    {
                        StringBuilder row = new StringBuilder();
                        row.Append("\"").Append(name).Append("\":").Append(columns[i]);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
        /// <summary>
        /// Surrounds each non-empty row with braces in place. Empty rows stay empty rather than
        /// becoming {}.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private List<StringBuilder> WrapInBraces(List<StringBuilder> rows)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Length > 0)
                {
                    // Insert at 0 shifts the whole row's content. For a row "\"a\":1" the result
                    // is "{\"a\":1}".
                    rows[i].Insert(0, '{').Append('}');
                }
            }
            return rows;
        }
        /// <summary>
        /// Escapes text for a JSON string: quotes and backslashes get a backslash, and control
        /// characters are written as \u escapes. A null text gives "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private static string EscapeJsonText(string text)
        {
            StringBuilder escaped = new StringBuilder();
            // A null text is treated as empty, so it is written as "".
            foreach (char c in text ?? "")
            {
                if (c == '"' || c == '\\')
                {
                    escaped.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }
        /// <summary>
        /// Adds rows to json as one array, optionally named. A comma goes first when json already
        /// has content, so several sections can be chained onto one builder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private StringBuilder AppendSection(StringBuilder json, string name, List<StringBuilder> rows)
        {
            if (json.Length > 0)
            {
                json.Append(',');
            }
            // With a null or empty name, the array is written bare, without a "name": label. The
            // name itself is written without escaping.
            if (!string.IsNullOrEmpty(name))
            {
                json.Append("\"").Append(name).Append("\"").Append(":");
            }
            // Example: empty json, name "items" and rows ["\"a\":1", ""] give
            // "items":[{"a":1},{}]. An empty rows list gives "items":[].
            json.Append("[");
            for (int i = 0; i < rows.Count; i++)
            {
                if (i > 0)
                {
                    json.Append(',');
                }
                // Every row gets its own pair of braces here, whether or not it is empty. Rows are
                // separated by commas inside the section's array brackets.
                json.Append('{').Append(rows[i]).Append('}');
            }
            json.Append("]");
            return json;
        }
    }
}
