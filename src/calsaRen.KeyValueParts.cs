/*
 * Adds entries taken from the _variables lookup to a shared StringBuilder, putting a comma between
 * each new entry and any text already there. A stored value is either a string or a List<string>,
 * and for a list only its first element is used. Some methods append only when the value passes a
 * check, either a match against table strings or a numeric parse, and otherwise leave the builder
 * unchanged. The others append whenever the key is present. Every method returns the builder it
 * was given, so calls can be chained, and the order of calls decides the order of the entries.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text; 


namespace calsaRen
{
    public partial class calsaRen
    {
        /// <summary>
        /// Writes key=value behind a table prefix, but only when the stored value equals one of two
        /// fixed table strings. Any other value adds nothing.
        /// </summary>
        System.Text.StringBuilder AppendKeyValues(System.Text.StringBuilder builder, string key)
        {
            // Types are compared exactly through GetType, so a missing key or a value of any other
            // type falls through both branches and returns the builder untouched.
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                string value = (string)_variables[key];
                if (value == ResourceStrings.StringTable.eHJNYN113(1954) || value == ResourceStrings.StringTable.eHJNYN113(1966))
                {
                    // The comma is added only when the builder already holds text, whether from
                    // this method or an earlier call, so the first entry never has a leading
                    // separator.
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(1980));
                    builder.Append(key);
                    builder.Append("=");
                    builder.Append(value);
                }
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                // Elements after the first are ignored. Indexing [0] on an empty list throws
                // ArgumentOutOfRangeException.
                string firstValue = ((List<string>)_variables[key])[0];
                // The list branch compares against its own pair of table strings and writes its
                // own prefix, separate from those used by the string branch.
                if (firstValue == ResourceStrings.StringTable.eHJNYN113(1994) || firstValue == ResourceStrings.StringTable.eHJNYN113(2006))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(2020));
                    builder.Append(key);
                    builder.Append("=");
                    builder.Append(firstValue);
                }
            }
            return builder;
        }
        /// <summary>
        /// Appends the parsed number instead of the stored text, so the entry is written in one
        /// canonical form whatever form the input took.
        /// </summary>
        System.Text.StringBuilder AppendDoubleValue(System.Text.StringBuilder builder, string key)
        {
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                string text = (string)_variables[key];
                double number;
                // TryParse uses the current culture and accepts exponents and group separators.
                // Under en-US, "1,000" and "1e3" both become 1000 and are written as "1000". Text
                // that does not parse adds nothing.
                if (double.TryParse(text, out number))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(2040));
                    builder.Append(key);
                    builder.Append("=");
                    // The number is written back with the invariant culture, so a decimal comma
                    // cannot be taken for the part separator.
                    builder.Append(number.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                string firstText = ((List<string>)_variables[key])[0];
                double firstNumber;
                // The first list element is parsed by the same rules as a plain string value.
                if (double.TryParse(firstText, out firstNumber))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(2060));
                    builder.Append(key);
                    builder.Append("=");
                    builder.Append(firstNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return builder;
        }
        /// <summary>
        /// Same scheme as the double version, but the value must parse as a whole int.
        /// </summary>
        System.Text.StringBuilder AppendIntegerValue(System.Text.StringBuilder builder, string key)
        {
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                int number;
                string text = (string)_variables[key];
                // Parsing normalises the text: " 42" is written as 42 and "007" as 7. A decimal
                // such as "4.5", or a value outside the int range, fails to parse and adds
                // nothing.
                if (int.TryParse(text, out number))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(2080));
                    builder.Append(key);
                    builder.Append("=");
                    builder.Append(number);
                }
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                int firstNumber;
                string text = ((List<string>)_variables[key])[0];
                if (int.TryParse(text, out firstNumber))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(ResourceStrings.StringTable.eHJNYN113(2100));
                    builder.Append(key);
                    builder.Append("=");
                    builder.Append(firstNumber);
                }
            }
            return builder;
        }
        /// <summary>
        /// Appends for any value that is present, without checking its content. The key and the
        /// value are wrapped between table strings.
        /// </summary>
        System.Text.StringBuilder AppendListValues(System.Text.StringBuilder builder, string key)
        {
            // Set only in the list branch. The string branch appends the stored value directly.
            string firstValue;
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                // The key goes between one table string and three more, and the value is closed by
                // a fifth. The list branch follows the same layout with its own table indices.
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2120));
                builder.Append(key);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2126));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2132));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2138));
                builder.Append((string)_variables[key]);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2144));
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                firstValue = ((List<string>)_variables[key])[0];
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2156));
                builder.Append(key);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2162));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2168));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2174));
                builder.Append(firstValue);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2180));
            }
            return builder;
        }
        /// <summary>
        /// Like AppendListValues this does no content check. It writes two table strings, then
        /// key=value, then two closing table strings.
        /// </summary>
        System.Text.StringBuilder AppendVariableEntries(System.Text.StringBuilder builder, string key)
        {
            if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(string))
            {
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2192));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2198));
                builder.Append(key);
                builder.Append("=");
                builder.Append((string)_variables[key]);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2214));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2220));
            }
            else if (_variables.ContainsKey(key) && _variables[key].GetType() == typeof(List<string>))
            {
                // Only the first element is written. An empty list throws here before anything is
                // appended, so the builder keeps its earlier contents.
                string firstValue = ((List<string>)_variables[key])[0];
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2232));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2238));
                builder.Append(key);
                builder.Append("=");
                builder.Append(firstValue);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2254));
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2260));
            }
            return builder;
        }
        /// <summary>
        /// Builds a single entry from two variables: the text left of "=" comes from nameKey and
        /// the text right of it from valueKey. Each is read as a plain string or as the first list
        /// element.
        /// </summary>
        System.Text.StringBuilder AppendPair(System.Text.StringBuilder builder, string nameKey, string valueKey)
        {
            // Stays null when nameKey is missing or holds another type. IsEmptyText below then
            // decides whether the entry is dropped.
            string name = null;
            if (_variables.ContainsKey(nameKey) && _variables[nameKey].GetType() == typeof(string))
            {
                name = (string)_variables[nameKey];
            }
            else if (_variables.ContainsKey(nameKey) && _variables[nameKey].GetType() == typeof(List<string>))
            {
                name = ((List<string>)_variables[nameKey])[0];
            }
            // Resolved the same way as the name, from its own key.
            string value = null;
            if (_variables.ContainsKey(valueKey) && _variables[valueKey].GetType() == typeof(string))
            {
                value = (string)_variables[valueKey];
            }
            else if (_variables.ContainsKey(valueKey) && _variables[valueKey].GetType() == typeof(List<string>))
            {
                value = ((List<string>)_variables[valueKey])[0];
            }
            // Both parts must be accepted by IsEmptyText. For example, if nameKey holds the list
            // ["width","x"] and valueKey holds "40", and IsEmptyText returns false for both, the
            // output is the prefix, width=40, then the suffix.
            if (!IsEmptyText(name) && !IsEmptyText(value))
            {
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2272));
                builder.Append(name);
                builder.Append("=");
                builder.Append(value);
                builder.Append(ResourceStrings.StringTable.eHJNYN113(2288));
            }
            return builder;
        }
        /// <summary>
        /// Uses the same key for both arguments of AppendFormattedVariable.
        /// </summary>
        System.Text.StringBuilder AppendKey(System.Text.StringBuilder builder, string key)
        {
            return AppendFormattedVariable(builder, key, key);
        }
    }
}
