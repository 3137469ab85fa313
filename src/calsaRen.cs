/*
 * Keeps the add-in's per-sheet column tables and a name-to-value variable store, and turns stored
 * variables into formatted date text. Callers fill SheetColumns one sheet at a time through the
 * AddSheet*Column methods. Each of these creates the sheet's ColumnTable on first use and then
 * passes the values to a typed column helper. FormatWeekToken and FormatMonthToken each read three
 * variables: a fixed text that wins outright, a token naming a date relative to GetToday, and a
 * fallback text used only when the token is empty. KeepPrefixedVariables prunes the store, and
 * BuildErrorResult wraps a message in a table and passes it through GetObjects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ResourceStrings;
using System.Runtime.CompilerServices;
namespace calsaRen
{
    public partial class calsaRen
    {
        private const string Quote = "\"";

        /// <summary>
        /// The host creates the add-in through this constructor; the sheet tables and the
        /// variable store start empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public calsaRen()
        {
            SheetColumns = new Dictionary<string, ColumnTable>();
            variableStore = new Dictionary<string, object>();
        }

        /// <summary>
        /// Exposes variableStore directly, and the setter swaps the whole dictionary created by the
        /// constructor. If null is assigned, the store becomes null, and KeepPrefixedVariables
        /// checks for that case.
        /// </summary>
        public Dictionary<string, object> _variables
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return variableStore;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                variableStore = value;
            }
        }

        /// <summary>
        /// Keeps only entries whose name StartsWithText reports as beginning with DefaultSheetName.
        /// It builds a fresh dictionary and swaps it in, because removing keys while enumerating
        /// Keys would throw. A null store is left as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void KeepPrefixedVariables()
        {
            if (_variables != null)
            {
                Dictionary<string, object> keptVariables = new Dictionary<string, object>();
                foreach (string variableName in _variables.Keys)
                {
                    if (StartsWithText(variableName, DefaultSheetName))
                    {
                        keptVariables.Add(variableName, _variables[variableName]);
                    }
                }
                _variables = keptVariables;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProMode(bool enabled)
        {
            proMode = enabled;
        }

        /// <summary>
        /// Creates the sheet's ColumnTable the first time that sheet name is seen, so columns for
        /// one sheet name collect in a single table across calls. The numeric and date variants
        /// below follow the same pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSheetTextColumn(string sheetName, string columnName, string[] values)
        {
            if (!SheetColumns.ContainsKey(sheetName))
            {
                SheetColumns.Add(sheetName, new ColumnTable());
            }
            ColumnTable table = SheetColumns[sheetName];
            AddStringColumn(table, values, columnName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSheetNumericColumn(string sheetName, string columnName, double?[] values)
        {
            if (!SheetColumns.ContainsKey(sheetName))
            {
                SheetColumns.Add(sheetName, new ColumnTable());
            }
            ColumnTable table = SheetColumns[sheetName];
            AddNumericColumn(table, values, columnName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSheetDateColumn(string sheetName, string columnName, DateTime?[] values)
        {
            if (!SheetColumns.ContainsKey(sheetName))
            {
                SheetColumns.Add(sheetName, new ColumnTable());
            }
            ColumnTable table = SheetColumns[sheetName];
            AddDateColumn(table, values, columnName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object[] BuildErrorResult(string err)
        {
            ColumnTable table = new ColumnTable();
            AddStringColumn(table, new string[] { err }, StringTable.eHJNYN113(538));
            return (object[])GetObjects(table);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatWeekToken(string format)
        {
            string fixedText = GetVariableText(StringTable.eHJNYN113(556));
            string token = GetVariableText(StringTable.eHJNYN113(578));
            string fallbackText = GetVariableText(StringTable.eHJNYN113(596));
            if (!IsEmptyText(fixedText))
            {
                return fixedText;
            }
            if (!IsEmptyText(token))
            {
                DateTime today = GetToday();
                // Tokens are compared ordinally, so case and characters must match exactly.
                if (EqualsText(token, StringTable.eHJNYN113(610), StringComparison.Ordinal))
                {
                    // ToString(format) applies the current culture to the format pattern.
                    return today.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(624), StringComparison.Ordinal))
                {
                    DateTime yesterday = today.AddDays(-1d);
                    return yesterday.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(646), StringComparison.Ordinal))
                {
                    // DayOfWeek counts Sunday as 0, so this lands on the Sunday at or before
                    // today. A Wednesday (3) gives -3.
                    int sundayOffset = -(int)today.DayOfWeek;
                    DateTime weekStart = today.AddDays(sundayOffset);
                    return weekStart.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(668), StringComparison.Ordinal))
                {
                    // Targets the Monday at or before today. A Thursday (4) gives -3, while a
                    // Sunday (0) gives 1, which is pushed back to -6 so the result is never in the
                    // future.
                    int mondayOffset = 1 - (int)today.DayOfWeek;
                    if (mondayOffset > 0)
                    {
                        mondayOffset -= 7;
                    }
                    DateTime weekStart = today.AddDays(mondayOffset);
                    return weekStart.ToString(format);
                }
                if (TextEquals(token, StringTable.eHJNYN113(696), StringComparison.Ordinal))
                {
                    // On day 17 this gives -16, which lands on the 1st of the current month.
                    int monthOffset = 1 - today.Day;
                    DateTime monthStart = today.AddDays(monthOffset);
                    return monthStart.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(720), StringComparison.Ordinal))
                {
                    int sundayOffset = -(int)today.DayOfWeek;
                    // One week before the Sunday-based week start. On a Wednesday this is -10
                    // days.
                    DateTime previousWeekStart = today.AddDays(sundayOffset - 7);
                    return previousWeekStart.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(742), StringComparison.Ordinal))
                {
                    int mondayOffset = 1 - (int)today.DayOfWeek;
                    if (mondayOffset > 0)
                    {
                        mondayOffset -= 7;
                    }
                    // Seven days before the Monday-based week start computed the same way as
                    // above. On a Sunday that is -6 - 7 = -13 days.
                    DateTime previousWeekStart = today.AddDays(mondayOffset - 7);
                    return previousWeekStart.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(770), StringComparison.Ordinal))
                {
                    int monthOffset = 1 - today.Day;
                    DateTime monthStart = today.AddDays(monthOffset);
                    // It steps back a month from the 1st rather than from today, so AddMonths
                    // never has to clamp to a shorter month and the result is always the 1st of
                    // the previous month.
                    DateTime previousMonthStart = monthStart.AddMonths(-1);
                    return previousMonthStart.ToString(format);
                }
                return "";
            }
            if (!IsEmptyText(fallbackText))
            {
                return fallbackText;
            }
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatMonthToken(string format)
        {
            string fixedText = GetVariableText(StringTable.eHJNYN113(794));
            string token = GetVariableText(StringTable.eHJNYN113(812));
            string fallbackText = GetVariableText(StringTable.eHJNYN113(826));
            if (!IsEmptyText(fixedText))
            {
                return fixedText;
            }
            if (!IsEmptyText(token))
            {
                DateTime today = GetToday();
                if (EqualsText(token, StringTable.eHJNYN113(836), StringComparison.Ordinal))
                {
                    return today.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(850), StringComparison.Ordinal))
                {
                    DateTime yesterday = today.AddDays(-1d);
                    return yesterday.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(872), StringComparison.Ordinal))
                {
                    // Moves forward to the Saturday that ends the current week. A Saturday returns
                    // today, and a Tuesday (2) moves 4 days ahead.
                    int saturdayOffset = 6 - (int)today.DayOfWeek;
                    if (saturdayOffset < 0)
                    {
                        saturdayOffset += 7;
                    }
                    DateTime weekEnd = today.AddDays(saturdayOffset);
                    return weekEnd.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(894), StringComparison.Ordinal))
                {
                    // A negative offset becomes 7 minus the weekday, giving the Sunday at or after
                    // today. A Wednesday (3) moves 4 days ahead, and a Sunday returns today.
                    int sundayOffset = -(int)today.DayOfWeek;
                    if (sundayOffset < 0)
                    {
                        sundayOffset += 7;
                    }
                    DateTime nextSunday = today.AddDays(sundayOffset);
                    return nextSunday.ToString(format);
                }
                if (TextEquals(token, StringTable.eHJNYN113(922), StringComparison.Ordinal))
                {
                    // Starts from the 1st, adds a month and steps back a day, which gives the last
                    // day of the current month whatever its length.
                    DateTime nextMonthStart = new DateTime(today.Year, today.Month, 1).AddMonths(1);
                    DateTime monthEnd = nextMonthStart.AddDays(-1d);
                    return monthEnd.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(946), StringComparison.Ordinal))
                {
                    // Steps back to the latest Saturday. On a Monday (1) the offset is 6-1-7=-2,
                    // and on a Saturday it is 0, giving today.
                    int dayOffset = 6 - (int)today.DayOfWeek;
                    if (dayOffset > 0)
                    {
                        dayOffset -= 7;
                    }
                    DateTime shiftedDay = today.AddDays(dayOffset);
                    return shiftedDay.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(968), StringComparison.Ordinal))
                {
                    // Lands on the Sunday at or before today. A Friday (5) gives -5.
                    int sundayOffset = -(int)today.DayOfWeek;
                    if (sundayOffset > 0)
                    {
                        sundayOffset -= 7;
                    }
                    DateTime weekStart = today.AddDays(sundayOffset);
                    return weekStart.ToString(format);
                }
                if (EqualsText(token, StringTable.eHJNYN113(996), StringComparison.Ordinal))
                {
                    // The day before the 1st of this month is the last day of the previous month.
                    DateTime monthStart = new DateTime(today.Year, today.Month, 1);
                    DateTime previousMonthEnd = monthStart.AddDays(-1d);
                    return previousMonthEnd.ToString(format);
                }
                return "";
            }
            if (!IsEmptyText(fallbackText))
            {
                return fallbackText;
            }
            return "";
        }

        /// <summary>
        /// Set through SetProMode.
        /// </summary>
        private bool proMode;
        private bool IsEnabled;
        private bool IsLoaded;
        private bool IsVisible;
        internal string AccessId;
        internal string SecretKey;
        internal string AccountType;
        internal string Label;
        internal bool IsDirty;
        internal static string Separator;
        /// <summary>
        /// Serves as the name prefix that KeepPrefixedVariables keeps.
        /// </summary>
        internal static string DefaultSheetName;
        /// <summary>
        /// Column tables keyed by sheet name. The constructor creates the dictionary empty, and the
        /// AddSheet*Column methods add entries on demand.
        /// </summary>
        internal Dictionary<string, ColumnTable> SheetColumns;
        internal static string ExtensionId;
        internal static string ButtonCaption;
        private DateTime LastUpdated;
        private JsonDecoder Context;
        private static AssemblyName AssemblyIdentity;
        private static string AddinName;
        public static string ribbonXmlLarge;
        public static string ribbonXmlMedium;
        public static string ribbonXml;
        public static string ribbonXmlSetup;
        private string Title;
        private string HostName;
        private string Version;
        /// <summary>
        /// Backing store for _variables.
        /// </summary>
        private Dictionary<string, object> variableStore;
        private string Locale;
        private string Culture;
    }
}
