/*
 * Reads entries from the shared _variables dictionary, where a value may be a string, a
 * List<string>, a boxed int or another object, and turns them into text, lists, numbers or text
 * appended to a builder. GetPeriodBounds reads a count and an interval through GetVariableText and
 * fills whichever of two dates is empty from the other. The Append methods write into the caller's
 * StringBuilder and return it, so calls can be chained. Each joiner-using Append method picks its
 * leading joiner by checking whether the builder already holds the first joiner, so the order of
 * calls decides which joiner comes first. None of these methods changes _variables.
 */
using System;

using System.Text;
using System.Collections.Generic;

namespace calsaRen
{
    public partial class calsaRen
    {
        #region Date
        /// <summary>
        /// Fills in one end of a date range from the other: dates are read by cutting
        /// fixed-position fields out of the date string at the places the markers sit in format,
        /// then shifted by the count and interval variables. The result is written back through the
        /// ref parameters in the same format.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void GetPeriodBounds(ref string startDate, ref string endDate, string format)
        {
            string interval;
            string countText;
            int count;
            int year;
            int month;
            int day;
            int yearIndex;
            int monthIndex;
            int dayIndex;
            bool result;
            System.DateTime start;
            System.DateTime end;

            // Any date already given must be exactly as long as format, because its fields are cut
            // out at positions found in format. If any check fails, neither date is touched.
            if (!format.Contains(ResourceStrings.StringTable.GetString(1020))) { return; }
            if (!format.Contains(ResourceStrings.StringTable.GetString(1032))) { return; }
            if (!format.Contains(ResourceStrings.StringTable.GetString(1040))) { return; }
            if (startDate.Length != 0 && format.Length != startDate.Length) { return; }
            if (endDate.Length != 0 && format.Length != endDate.Length) { return; }

            // A missing key yields an empty string, so the count then fails to parse and the
            // method returns with both dates unchanged.
            countText = GetVariableText(ResourceStrings.StringTable.GetString(1048));
            interval = GetVariableText(ResourceStrings.StringTable.GetString(1080));
            count = 0;
            year = 0;
            month = 0;
            day = 0;
            // These positions are taken from format and then applied to the date strings: four
            // characters for the year, two each for month and day.
            yearIndex = format.IndexOf(ResourceStrings.StringTable.GetString(1112));
            monthIndex = format.IndexOf(ResourceStrings.StringTable.GetString(1118));
            dayIndex = format.IndexOf(ResourceStrings.StringTable.GetString(1124));
            result = int.TryParse(countText, out count);
            if (!result) { return; }

            if (!String.IsNullOrEmpty(startDate))
            {
                // A field that does not parse, or a date that does not exist, stops the method
                // with no date written.
                result = int.TryParse(startDate.Substring(yearIndex, 4), out year);
                result &= int.TryParse(startDate.Substring(monthIndex, 2), out month);
                result &= int.TryParse(startDate.Substring(dayIndex, 2), out day);
                // The checks run left to right, so DaysInMonth is reached only with a valid month
                // and a year of at least 1. Without that order, an out-of-range month would throw
                // instead of returning.
                if (!result || year < 1 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month)) { return; }
                start = new DateTime(year, month, day);
                // A given start always wins: endDate is overwritten even if it was also set. The
                // first case is inclusive, so count 3 ends two days after start. The second spans
                // count*7 days, so count 2 ends 13 days later. The third moves count months
                // forward and steps back a day.
                if (interval.Equals(ResourceStrings.StringTable.GetString(1130))) { endDate = start.AddDays((count - 1)).ToString(format); return; }
                if (interval.Equals(ResourceStrings.StringTable.GetString(1142))) { endDate = start.AddDays((count * 7) - 1).ToString(format); return; }
                if (interval.Equals(ResourceStrings.StringTable.GetString(1156))) { endDate = start.AddMonths(count).AddDays(-1).ToString(format); return; }
                // An interval matching none of the cases leaves endDate as it was.
                return;
            }

            // Only reached when startDate is empty; with both dates empty there is nothing to
            // derive from.
            if (String.IsNullOrEmpty(endDate)) { return; }
            result = int.TryParse(endDate.Substring(yearIndex, 4), out year);
            result &= int.TryParse(endDate.Substring(monthIndex, 2), out month);
            result &= int.TryParse(endDate.Substring(dayIndex, 2), out day);
            if (!result || year < 1 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month)) { return; }
            end = new DateTime(year, month, day);
            // The backward cases subtract the same spans the forward cases add, so count 3 starts
            // two days before end.
            if (interval.Equals(ResourceStrings.StringTable.GetString(1172))) { startDate = end.AddDays((-(count - 1))).ToString(format); return; }
            if (interval.Equals(ResourceStrings.StringTable.GetString(1184))) { startDate = end.AddDays((-((count * 7) - 1))).ToString(format); return; }
            // Mirrors the forward month case: the end steps one day forward before count months
            // are taken off, so end 2024-02-29 with count 1 gives 2024-03-01 and then start
            // 2024-02-01.
            if (interval.Equals(ResourceStrings.StringTable.GetString(1198))) { startDate = end.AddDays(1).AddMonths(-count).ToString(format); return; }
            return;

        }
        /// <summary>
        /// Returns an entry as text. A list gives its first item, or an empty string if it has no
        /// items. Any other type gives its ToString result, and a missing key gives an empty
        /// string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetVariableText(string key)
        {
            object value;
            if (_variables.ContainsKey(key))
            {
                value = _variables[key];
                // The type is compared exactly, so a subclass of List<string> goes to the ToString
                // branch instead.
                if (value.GetType() == typeof(List<string>))
                {
                    if (((List<string>)value).Count > 0)
                    {
                        return ((List<string>)value)[0];
                    }
                    else
                    {
                        return "";

                    }
                }
                else
                {
                    return value.ToString();
                }
            }
            else
                return "";
        }
        /// <summary>
        /// Always returns a list, and an empty new one for a missing key. A stored list is returned
        /// as the same instance, not copied, so changes made by the caller change the variable
        /// itself. Any other type is wrapped as a one-item list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        List<string> GetVariableList(string key)
        {
            if (_variables.ContainsKey(key))
            {
                var value = _variables[key];
                if (value.GetType() == typeof(string))
                {
                    return new List<string> { (string)value };
                }
                else
                    if (value.GetType() == typeof(List<string>))
                {
                    return (List<string>)value;
                }
                else
                {
                    return new List<string> { value.ToString() };

                }
            }
            else
                return new List<string>();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool HasVariable(string key)
        {
            return _variables.ContainsKey(key);
        }
        /// <summary>
        /// Returns 0 for a missing key, an unparsable string, or a type other than string, list or
        /// int. A list yields its first entry that parses, so the list x, 12, 7 gives 12.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int GetVariableInt(string key)
        {
            object value;
            int number;
            if (_variables.ContainsKey(key))
            {
                value = _variables[key];

                if (value.GetType() == typeof(string))
                {
                    if (int.TryParse((string)value, out number)) { return number; } else { return 0; }
                }
                else
                if (value.GetType() == typeof(List<string>))
                {
                    foreach (var entry in ((List<string>)value))
                    {
                        if (int.TryParse(entry, out number))
                        {
                            return number;
                        }
                    }

                    return 0;

                }
                else
                if (value.GetType() == typeof(int))
                {
                    return (int)value;
                }
            }

            return 0;
        }

        /// <summary>
        /// Appends the raw value with no joiner or label. A string is appended whole and a
        /// non-empty list gives its first item. Other types, empty lists and missing keys leave q
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        StringBuilder AppendVariable(StringBuilder q, string key)
        {
            if (((_variables.ContainsKey(key))) && (_variables[key].GetType() == typeof(string)))
            {
                q.Append(_variables[key]);
            }
            else
            {
                if (((_variables.ContainsKey(key))) && (_variables[key].GetType() == typeof(List<string>)) && ((List<string>)_variables[key]).Count > 0)
                {
                    q.Append(((List<string>)_variables[key])[0]);

                }
            }

            return q;
        }
        /// <summary>
        /// Appends joiner, the given name as label, a separator, then the value from key, so the
        /// label can differ from the key. Only strings and the first item of a non-empty list are
        /// written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        StringBuilder AppendFormattedVariable(StringBuilder q, string name, string key)
        {
            string joiner = ResourceStrings.StringTable.GetString(1214);
            // The first fragment gets joiner 1214. Once the builder contains it, later calls
            // switch to 1220. Searching the whole text means a joiner string already present in
            // earlier text also forces the switch.
            if (q.ToString().Contains(joiner))
            {
                joiner = ResourceStrings.StringTable.GetString(1220);
            }
            if ((_variables.ContainsKey(key)) && (_variables[key].GetType() == typeof(string)))
            {
                q.Append(joiner).Append(name);
                q.Append(ResourceStrings.StringTable.GetString(1226)).Append((string)_variables[key]);
            }
            else
            {
                // When nothing qualifies, not even the joiner is appended, so no dangling joiner
                // is left.
                if ((_variables.ContainsKey(key)) && (_variables[key].GetType() == typeof(List<string>)) && ((List<string>)_variables[key]).Count > 0)
                {
                    q.Append(joiner).Append(name);
                    q.Append(ResourceStrings.StringTable.GetString(1232)).Append(((List<string>)_variables[key])[0]);
                }
            }



            return q;
        }
        /// <summary>
        /// Same as AppendFormattedVariable, except the key itself is written as the label.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        StringBuilder AppendVariableValue(StringBuilder q, string key)
        {
            string joiner = ResourceStrings.StringTable.GetString(1238);
            if (q.ToString().Contains(joiner))
            {
                joiner = ResourceStrings.StringTable.GetString(1244);
            }
            if ((_variables.ContainsKey(key)) && (_variables[key].GetType() == typeof(string)))
            {
                q.Append(joiner).Append(key);
                q.Append(ResourceStrings.StringTable.GetString(1250)).Append((string)_variables[key]);
            }
            else
            {
                if ((_variables.ContainsKey(key)) && (_variables[key].GetType() == typeof(List<string>)) && ((List<string>)_variables[key]).Count > 0)
                {
                    q.Append(joiner).Append(key);
                    q.Append(ResourceStrings.StringTable.GetString(1256)).Append(((List<string>)_variables[key])[0]);

                }
            }
            return q;
        }
        /// <summary>
        /// Like AppendVariableValue for a string. For a non-empty list it writes every entry, not
        /// just the first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        StringBuilder AppendListVariable(StringBuilder q, string key)
        {
            string joiner = ResourceStrings.StringTable.GetString(1262);
            if (q.ToString().Contains(joiner))
            {
                joiner = ResourceStrings.StringTable.GetString(1268);
            }

            if (((_variables.ContainsKey(key))) && (_variables[key].GetType() == typeof(string)))
            {
                q.Append(joiner).Append(key);
                q.Append(ResourceStrings.StringTable.GetString(1274)).Append((string)_variables[key]);
                return q;
            }

            if (((_variables.ContainsKey(key))) && (_variables[key].GetType() == typeof(List<string>)) && ((List<string>)_variables[key]).Count > 0)
            {
                q.Append(joiner).Append(key).Append(ResourceStrings.StringTable.GetString(1280));
                // The entries are joined in a separate builder so its length shows whether a
                // separator is needed. Separators go only between items: three entries give two
                // separators.
                var sb = new StringBuilder();
                foreach (string entry in ((List<string>)_variables[key]))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(ResourceStrings.StringTable.GetString(1286));
                    }
                    sb.Append(entry);
                }

                q.Append(sb);
                return q;
            }
            return q;
        }
        #endregion
    }
}
