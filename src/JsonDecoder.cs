/*
 * Flattens JSON text into a two-dimensional table. A hand-written tokenizer (NextToken, PeekToken,
 * SkipWhitespace) feeds recursive-descent parsers, and the row parsers write each scalar they meet
 * into the current row under a column name built from its path. The JsonDecode overloads reset the
 * shared state (_rows, _currentRow, _columnNames, _columnTypes, _success) before each run. They
 * then either parse rows from the top level or walk the document until an object key equals the
 * requested name and parse rows from that key's value. All parsers advance one index passed by ref
 * and report failure by clearing _success instead of throwing, after which the copying loops turn
 * the collected rows into an object[,] whose first row holds the column names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace calsaRen
{
    // JSON数据解码类
    internal class JsonDecoder
    {
        /// <summary>
        /// The codes that NextToken and PeekToken return.
        /// </summary>
        private const int TokenCurlyOpen = 0;
        private const int TokenCurlyClose = 1;
        private const int TokenSquaredOpen = 2;
        private const int TokenSquaredClose = 3;
        private const int TokenComma = 4;
        private const int TokenString = 5;
        private const int TokenNumber = 6;
        private const int TokenColon = 7;
        private const int TokenTrue = 8;
        private const int TokenFalse = 9;
        private const int TokenNull = 10;
        /// <summary>
        /// Returned at end of input and for any character that starts no token, so callers treat an
        /// unknown character like end of input and fail.
        /// </summary>
        private const int TokenNone = 11;

        /// <summary>
        /// Only the initial capacity of the string builder; longer strings grow past it.
        /// </summary>
        private const int BuilderCapacity = 2000;
        /// <summary>
        /// Completed rows in order, each mapping column name to value. ParseRowArray adds a row at
        /// each comma and at the closing bracket, and ParseRowObject adds one at its closing brace.
        /// </summary>
        private List<Hashtable> _rows = null;
        /// <summary>
        /// Row being filled by ParseField; it is replaced with a fresh Hashtable each time it is
        /// added to _rows.
        /// </summary>
        private Hashtable _currentRow = null;
        /// <summary>
        /// Column index to name, in order of first appearance across all rows. Indices are taken
        /// from Count, so they run from 0 to Count-1 without gaps, which the table loops in
        /// JsonDecode rely on.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _columnNames;
        /// <summary>
        /// Parallel to _columnNames: 2 for columns first created from a number, 1 for columns from
        /// a string, true, false or null.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> _columnTypes;
        /// <summary>
        /// Cleared on the first parse error; loops check it after each nested call and return at
        /// once, leaving the index where the failure happened.
        /// </summary>
        private bool _success;


        /// <summary>
        /// Walks one JSON value and returns it when it is a string (string), number (double) or
        /// literal (bool or null). Objects and arrays are walked but yield null, and with an empty
        /// name no rows are collected.
        /// </summary>
        public object JsonDecode(string json)
        {
            // State is reset before the null check, so a null input also discards the results of
            // the previous call.
            _rows = new List<Hashtable>();
            _currentRow = new Hashtable();
            _columnNames = new Dictionary<int, string>();
            _columnTypes = new Dictionary<int, int>();
            _success = true;
            if (json == null) return null;
            var chars = json.ToCharArray();
            var index = 0;
            return (ParseValue(chars, ref index, String.Empty, null));
        }

        /// <summary>
        /// Example: {"data":[{"id":1,"n":"a"},{"id":2}]} with name "data" gives a 3x2 table:
        /// "id","n" / 1.0,"a" / 2.0,null.
        /// </summary>
        public object[,] JsonDecode(string json, string name)
        {
            _rows = new List<Hashtable>();
            _currentRow = new Hashtable();
            _columnNames = new Dictionary<int, string>();
            _columnTypes = new Dictionary<int, int>();
            _success = true;
            if (json == null) return null;
            var chars = json.ToCharArray();
            var index = 0;
            // With no name, the top-level value itself must be an object or array holding the
            // rows. Otherwise ParseValue searches nested objects for a key equal to name.
            if (string.IsNullOrEmpty(name))
            {
                ParseRows(chars, ref index, name, null);
            }
            else
            {
                ParseValue(chars, ref index, name, null);
            }

            // _success is not consulted here; the table holds whatever rows were added before
            // parsing stopped.
            var rowCount = _rows.Count;
            var columnCount = _columnNames.Count;
            // One extra row holds the header of column names.
            var result = new object[rowCount + 1, columnCount];
            index = 0;
            while (index < columnCount)
            {
                result[0, index] = _columnNames[index];
                index++;
            }

            var rowIndex = 0;
            while (rowIndex < rowCount)
            {
                var row = _rows[rowIndex];
                var columnIndex = 0;
                while (columnIndex < columnCount)
                {
                    var key = _columnNames[columnIndex];
                    // The Hashtable indexer returns null for a missing key, so rows lacking a
                    // column get null cells.
                    result[rowIndex + 1, columnIndex] = row[key];
                    columnIndex++;
                }
                rowIndex++;
            }
            return result;
        }

        /// <summary>
        /// Works like the two-argument overload, except that only fields whose full flattened name
        /// appears in filterText are kept.
        /// </summary>
        public object[,] JsonDecode(string json, string name, string filterText)
        {
            // Entries are split on commas and not trimmed, so "id, name" keeps " name" with its
            // leading space. An entry must match the whole flattened name, such as "user/name" or
            // "tags[1".
            var filter = new List<string>(filterText.Split(new char[] { ',' }));
            // A blank or whitespace-only filterText turns filtering off.
            if (string.IsNullOrEmpty(filterText.Trim()))
            {
                filter = null;
            }
            _rows = new List<Hashtable>();
            _currentRow = new Hashtable();
            _columnNames = new Dictionary<int, string>();
            _columnTypes = new Dictionary<int, int>();
            _success = true;
            if (json == null) return null;
            var chars = json.ToCharArray();
            var index = 0;
            if (string.IsNullOrEmpty(name))
            {
                ParseRows(chars, ref index, name, filter);
            }
            else
            {
                ParseValue(chars, ref index, name, filter);
            }

            var rowCount = _rows.Count;
            var columnCount = _columnNames.Count;
            var result = new object[rowCount + 1, columnCount];
            index = 0;
            while (index < columnCount)
            {
                result[0, index] = _columnNames[index];
                index++;
            }

            var rowIndex = 0;
            while (rowIndex < rowCount)
            {
                var row = _rows[rowIndex];
                var columnIndex = 0;
                while (columnIndex < columnCount)
                {
                    var key = _columnNames[columnIndex];
                    result[rowIndex + 1, columnIndex] = row[key];
                    columnIndex++;
                }
                rowIndex++;
            }
            return result;
        }


        /// <summary>
        /// Chooses a parser from the next token without consuming it; each branch then consumes the
        /// whole value. Closing brackets, commas, colons and unknown characters set _success false.
        /// </summary>
        protected object ParseValue(char[] json, ref int index, string name, List<string> filter)
        {
            switch (PeekToken(json, index))
            {
                case TokenString: return (ParseString(json, ref index));
                case TokenNumber: return (ParseNumber(json, ref index));
                case TokenCurlyOpen: return (ParseObject(json, ref index, name, filter));
                case TokenSquaredOpen: return (ParseArray(json, ref index, name, filter));
                // NextToken advances past the literal's letters.
                case TokenTrue: NextToken(json, ref index); return true;
                case TokenFalse: NextToken(json, ref index); return false;
                case TokenNull: NextToken(json, ref index); return null;
                default: break;
            }

            _success = false;
            return null;
        }

        /// <summary>
        /// Walks an object only to look at its keys; it builds no value and always returns null. A
        /// key equal to a non-empty name has its value parsed as rows, and every other value is
        /// searched recursively with the same name, so each matching key at any depth adds its
        /// rows.
        /// </summary>
        protected Hashtable ParseObject(char[] json, ref int index, string name, List<string> filter)
        {
            // Consumes the opening brace.
            NextToken(json, ref index);

            int token;
            while (true)
            {
                token = PeekToken(json, index);

                // eof
                if (token == TokenNone)
                {
                    _success = false;
                    return null;
                }
                // ,
                else if (token == TokenComma)
                {
                    // Commas are skipped, not required, between members.
                    NextToken(json, ref index);
                    continue;
                }
                // }
                else if (token == TokenCurlyClose)
                {
                    NextToken(json, ref index);
                    return null;
                }

                // Parse the key.
                var key = ParseString(json, ref index);
                if (!_success)
                {
                    return null;
                }

                // Parse the key/value : separator.
                token = NextToken(json, ref index);
                if (token != TokenColon)
                {
                    _success = false;
                    return null;
                }

                if (!string.IsNullOrEmpty(name) && key == name)
                {
                    // An empty name is passed so the nested parsers do not prefix column names
                    // with the matched key.
                    ParseRows(json, ref index, String.Empty, filter);
                }
                else
                {
                    ParseValue(json, ref index, name, filter);
                }
                if (!_success)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Walks each element with the same name so that objects inside the array can still match
        /// it; the returned list is always null.
        /// </summary>
        protected System.Collections.ArrayList ParseArray(char[] json, ref int index, string name, List<string> filter)
        {
            NextToken(json, ref index);
            var parsing = true;
            while (parsing)
            {
                var token = PeekToken(json, index);

                // eof
                if (token == TokenNone)
                {
                    _success = false;
                    return null;
                }

                // ,
                else if (token == TokenComma)
                {
                    NextToken(json, ref index);
                }
                // ]
                else if (token == TokenSquaredClose)
                {
                    NextToken(json, ref index);
                    break;
                }
                else
                {
                    ParseValue(json, ref index, name, filter);
                    if (!_success)
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The row source must be an object or an array; any other value fails.
        /// </summary>
        protected void ParseRows(char[] json, ref int index, string name, List<string> filter)
        {
            switch (PeekToken(json, index))
            {
                // A single object becomes one row.
                case TokenCurlyOpen: ParseRowObject(json, ref index, filter); return;
                // name becomes the base field name of the elements; when called from ParseObject
                // it is empty.
                case TokenSquaredOpen: ParseRowArray(json, ref index, name, filter); return;
                default: break;
            }
            _success = false;
            return;
        }

        /// <summary>
        /// Each element fills _currentRow, and each comma or the closing bracket ends the row.
        /// Example: [{"a":1},{"a":2}] gives two rows; [] and a trailing comma each add an empty
        /// row; [1,2] gives two rows in one column named after name.
        /// </summary>
        protected void ParseRowArray(char[] json, ref int index, string name, List<string> filter)
        {
            NextToken(json, ref index);
            var parsing = true;
            while (parsing)
            {
                var token = PeekToken(json, index);

                // eof
                if (token == TokenNone)
                {
                    _success = false;
                    return;
                }

                // ,
                else if (token == TokenComma)
                {
                    _rows.Add(_currentRow);
                    _currentRow = new Hashtable();
                    NextToken(json, ref index);
                }
                // ]
                else if (token == TokenSquaredClose)
                {
                    _rows.Add(_currentRow);
                    _currentRow = new Hashtable();
                    NextToken(json, ref index);
                    break;
                }
                else
                {
                    ParseField(json, ref index, name, filter);
                    if (!_success)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh row, stores every member with its key as the field name, and adds the row
        /// at the closing brace; if the input ends first, the partial row never reaches _rows.
        /// </summary>
        protected void ParseRowObject(char[] json, ref int index, List<string> filter)
        {
            _currentRow = new Hashtable();
            NextToken(json, ref index);

            int token;
            while (true)
            {
                token = PeekToken(json, index);

                // eof
                if (token == TokenNone)
                {
                    _success = false;
                    return;
                }

                // ,
                else if (token == TokenComma)
                {
                    NextToken(json, ref index);
                    continue;
                }
                // }
                else if (token == TokenCurlyClose)
                {
                    _rows.Add(_currentRow);
                    _currentRow = new Hashtable();
                    NextToken(json, ref index);
                    break;
                }

                // Parse the key.
                var key = ParseString(json, ref index);
                if (!_success)
                {
                    return;
                }

                // Parse the key/value : separator.
                token = NextToken(json, ref index);
                if (token != TokenColon)
                {
                    _success = false;
                    return;
                }

                ParseField(json, ref index, key, filter);
                if (!_success)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Stores one field in _currentRow, or recurses for objects and arrays so their scalars
        /// become fields with longer names. The value is consumed even when the filter skips it,
        /// which keeps the index in step.
        /// </summary>
        protected void ParseField(char[] json, ref int index, string fieldName, List<string> filter)
        {
            switch (PeekToken(json, index))
            {
                case TokenString:
                    {
                        var key = fieldName;
                        var value = ParseString(json, ref index);

                        // 要取出的？
                        if (filter == null || filter.Count == 0 || filter.Contains(fieldName))
                        {
                            // 处理重名的情况
                            var suffix = 0;
                            // Duplicate names within one row get a suffix chosen by the type of
                            // the later value: a second string "id" becomes "id_reset1" and a
                            // third "id_reset2", while a number would become "id_table1".
                            while (_currentRow.ContainsKey(key))
                            {
                                suffix = suffix + 1;
                                key = fieldName + "_reset" + suffix;
                            }

                            // A column is created only the first time a name is seen in any row;
                            // its index is the current count.
                            if (!_columnNames.ContainsValue(key))
                            {
                                var columnIndex = _columnNames.Count; _columnNames.Add(columnIndex, key);
                                _columnTypes.Add(columnIndex, 1);
                            }

                            // Strings are stored as parsed.
                            _currentRow[key] = value;
                        }
                    }
                    return;
                case TokenNumber:
                    {
                        var key = fieldName;
                        var value = ParseNumber(json, ref index);

                        // 要取出的？
                        if (filter == null || filter.Count == 0 || filter.Contains(fieldName))
                        {
                            // 处理重名的情况
                            var suffix = 0;
                            while (_currentRow.ContainsKey(key))
                            {
                                suffix = suffix + 1;
                                key = fieldName + "_table" + suffix;
                            }

                            if (!_columnNames.ContainsValue(key))
                            {
                                var columnIndex = _columnNames.Count; _columnNames.Add(columnIndex, key);
                                _columnTypes.Add(columnIndex, 2);
                            }

                            // Numbers are stored as double.
                            _currentRow[key] = value;
                        }
                    }
                    return;
                case TokenCurlyOpen:
                    // Members of the object become fields named "fieldName/key".
                    ParseNestedObject(json, ref index, fieldName, filter);
                    return;
                case TokenSquaredOpen:
                    ParseArrayField(json, ref index, fieldName, filter);
                    return;
                case TokenTrue:
                    {
                        var key = fieldName;
                        // 要取出的？
                        if (filter == null || filter.Count == 0 || filter.Contains(fieldName))
                        {
                            // 处理重名的情况
                            var suffix = 0;
                            while (_currentRow.ContainsKey(key))
                            {
                                suffix = suffix + 1;
                                key = fieldName + "_true" + suffix;
                            }

                            if (!_columnNames.ContainsValue(key))
                            {
                                var columnIndex = _columnNames.Count; _columnNames.Add(columnIndex, key);
                                _columnTypes.Add(columnIndex, 1);
                            }

                            // Literals are stored as text, not as bool.
                            _currentRow[key] = "true";
                        }
                        // The literal is consumed after the filter check, whether or not it was
                        // stored.
                        NextToken(json, ref index);
                    }
                    return;
                case TokenFalse:
                    {
                        var key = fieldName;

                        // 要取出的？
                        if (filter == null || filter.Count == 0 || filter.Contains(fieldName))
                        {
                            // 处理重名的情况
                            var suffix = 0;
                            while (_currentRow.ContainsKey(key))
                            {
                                suffix = suffix + 1;
                                key = fieldName + "_false" + suffix;
                            }

                            if (!_columnNames.ContainsValue(key))
                            {
                                var columnIndex = _columnNames.Count; _columnNames.Add(columnIndex, key);
                                _columnTypes.Add(columnIndex, 1);
                            }

                            _currentRow[key] = "false";
                        }
                        NextToken(json, ref index);
                    }
                    return;
                case TokenNull:
                    {
                        var key = fieldName;

                        // 要取出的？
                        if (filter == null || filter.Count == 0 || filter.Contains(fieldName))
                        {
                            // 处理重名的情况
                            var suffix = 0;
                            while (_currentRow.ContainsKey(key))
                            {
                                suffix = suffix + 1;
                                key = fieldName + "_null" + suffix;
                            }

                            if (!_columnNames.ContainsValue(key))
                            {
                                var columnIndex = _columnNames.Count; _columnNames.Add(columnIndex, key);
                                _columnTypes.Add(columnIndex, 1);
                            }

                            // null is stored as an empty string, so it is told apart from a
                            // missing field, which reads back as null.
                            _currentRow[key] = String.Empty;
                        }
                        NextToken(json, ref index);
                    }
                    return;
                default: break;
            }
            // error
            _success = false;
            return;
        }

        /// <summary>
        /// Flattens an object's members into the current row, prefixing each key with the parent
        /// path. Example: {"user":{"name":"x"}} inside a row gives column "user/name", and one more
        /// level gives "a/b/c".
        /// </summary>
        protected void ParseNestedObject(char[] json, ref int index, string parentName, List<string> filter)
        {
            NextToken(json, ref index);

            int token;
            while (true)
            {
                token = PeekToken(json, index);

                // eof
                if (token == TokenNone)
                {
                    _success = false;
                    return;
                }

                // ,
                else if (token == TokenComma)
                {
                    NextToken(json, ref index);
                    continue;
                }
                // }
                else if (token == TokenCurlyClose)
                {
                    NextToken(json, ref index);
                    return;
                }

                // Parse the key.
                string fieldName = ParseString(json, ref index);
                if (!_success)
                {
                    return;
                }

                // Parse the key/value : separator.
                token = NextToken(json, ref index);
                if (token != TokenColon)
                {
                    _success = false;
                    return;
                }

                // An empty parent leaves the key unchanged, and an empty key reuses the parent
                // name so the value lands in the parent's column.
                if (!string.IsNullOrEmpty(parentName))
                {
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        fieldName = parentName + "/" + fieldName;
                    }
                    else
                    {
                        fieldName = parentName;
                    }
                }
                ParseField(json, ref index, fieldName, filter);
                if (!_success)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Flattens an array into the current row: the first element keeps fieldName and later ones
        /// get "[" plus their position, without a closing bracket. Example: "tags":["x","y","z"]
        /// gives tags, tags[1, tags[2, and objects inside give names such as "items[1/id".
        /// </summary>
        protected void ParseArrayField(char[] json, ref int index, string fieldName, List<string> filter)
        {
            NextToken(json, ref index);
            var parsing = true;
            int position = 0;
            while (parsing)
            {
                var token = PeekToken(json, index);

                // eof
                if (token == TokenNone)
                {
                    _success = false;
                    return;
                }
                // ,
                else if (token == TokenComma)
                {
                    // position counts commas, so it equals the element's zero-based position when
                    // elements are separated by single commas.
                    position = position + 1;
                    NextToken(json, ref index);
                }
                // ]
                else if (token == TokenSquaredClose)
                {
                    NextToken(json, ref index);
                    return;
                }
                else
                {
                    if (position > 0)
                    {
                        ParseField(json, ref index, fieldName + "[" + position, filter);
                    }
                    else
                    {
                        ParseField(json, ref index, fieldName, filter);
                    }
                    if (!_success)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Precondition: the first non-whitespace character is taken as the opening quote and is
        /// not checked. Returns the unescaped text, or null with _success cleared if the input ends
        /// before the closing quote.
        /// </summary>
        protected string ParseString(char[] json, ref int index)
        {
            var builder = new StringBuilder(BuilderCapacity);
            SkipWhitespace(json, ref index);
            var current = json[index]; index = (index + 1);
            var complete = false;
            while (!complete)
            {
                if (index == json.Length)
                {
                    break;
                }

                current = json[index]; index = (index + 1);

                // The first unescaped quote ends the string.
                if (current == '"')
                {
                    complete = true;
                    break;
                }
                else if (current == '\\')
                {
                    if (index == json.Length)
                    {
                        break;
                    }

                    current = json[index]; index = (index + 1);
                    // Unknown escape letters are dropped together with the backslash, so "\q" adds
                    // nothing.
                    switch (current)
                    {
                        case '"': builder.Append('"'); break;
                        case '\\': builder.Append('\\'); break;
                        case '/': builder.Append('/'); break;
                        case 'b': builder.Append('\b'); break;
                        case 'f': builder.Append('\f'); break;
                        case 'n': builder.Append('\n'); break;
                        case 'r': builder.Append('\r'); break;
                        case 't': builder.Append('\t'); break;
                        case 'u':
                            var remaining = json.Length - index;
                            if (remaining < 4)
                            {
                                _success = false;
                                return null;
                            }
                            // get4BHex
                            uint codePoint;
                            // _success receives the parse result; on failure an empty string is
                            // returned and the caller stops on the cleared flag.
                            var parsed = _success = uint.TryParse((new string(json, index, 4)), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codePoint);
                            if (!parsed)
                            {
                                return "";
                            }
                            builder.Append((char)codePoint);
                            index = (index + 4);
                            break;
                        default: break;
                    }
                }
                else
                {
                    builder.Append(current);
                }
            }

            if (!complete)
            {
                _success = false;
                return null;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Parses the longest run of number characters with the invariant culture, so '.' is the
        /// decimal point whatever the current culture. Example: "-12.5e3," gives end on '3', length
        /// 7, value -12500, and leaves index on the comma.
        /// </summary>
        protected double ParseNumber(char[] json, ref int index)
        {
            SkipWhitespace(json, ref index);
            var end = FindNumberEnd(json, index);
            var length = ((end - index) + 1);
            double number;
            // A run such as "1-2" fails TryParse, which clears _success and returns 0.
            _success = double.TryParse((new string(json, index, length)), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out number);
            index = (end + 1);
            return number;
        }

        /// <summary>
        /// Returns the index of the last character in the run, not one past it; a run that reaches
        /// the end of the input returns json.Length - 1.
        /// </summary>
        protected int FindNumberEnd(char[] json, int index)
        {
            var end = index;
            while (end < json.Length)
            {
                if ("0123456789+-.eE".IndexOf(json[end]) == -1)
                {
                    return end - 1;
                }
                end = end + 1;
            }

            return end - 1;
        }

        /// <summary>
        /// Skips tab, line feed, vertical tab, form feed, carriage return and space.
        /// </summary>
        protected void SkipWhitespace(char[] json, ref int index)
        {
            while (index < json.Length)
            {
                var current = json[index];
                if ("\x0009\x000A\x000B\x000C\x000D\x0020".IndexOf(current) == -1)
                {
                    break;
                }

                index = (index + 1);
            }
        }

        /// <summary>
        /// Works on a copy of index so the caller's position does not move.
        /// </summary>
        protected int PeekToken(char[] json, int index)
        {
            var position = index;
            return NextToken(json, ref position);
        }

        /// <summary>
        /// Classifies and consumes the next token. For a number it consumes only the first
        /// character, so the number parsers start from the position that PeekToken saw.
        /// </summary>
        protected int NextToken(char[] json, ref int index)
        {
            SkipWhitespace(json, ref index);

            if (index == json.Length)
            {
                return TokenNone;
            }

            var current = json[index];
            index = (index + 1);

            switch (current)
            {
                case '{': return TokenCurlyOpen;
                case '}': return TokenCurlyClose;
                case '[': return TokenSquaredOpen;
                case ']': return TokenSquaredClose;
                case ',': return TokenComma;
                case '"': return TokenString;
                case '-':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9': return TokenNumber;
                case ':': return TokenColon;
                default: break;
            }
            // Steps back so the literal checks start at the unrecognized character; when nothing
            // matches, index stays on it.
            index = (index - 1);

            var remaining = json.Length - index;

            // Only the literal's letters are compared, so "nullx" yields TokenNull and leaves
            // index on "x".
            if (remaining >= 5)
            {
                if (json[index] == 'f' && json[index + 1] == 'a' && json[index + 2] == 'l' && json[index + 3] == 's' && json[index + 4] == 'e')
                {
                    index = (index + 5);
                    return TokenFalse;
                }
            }

            if (remaining >= 4)
            {
                if (json[index] == 't' && json[index + 1] == 'r' && json[index + 2] == 'u' && json[index + 3] == 'e')
                {
                    index = (index + 4);
                    return TokenTrue;
                }

                if (json[index] == 'n' && json[index + 1] == 'u' && json[index + 2] == 'l' && json[index + 3] == 'l')
                {
                    index = (index + 4);
                    return TokenNull;
                }
            }

            return TokenNone;
        }
    }
}
