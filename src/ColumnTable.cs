/*
 * Stores a table as columns, each a typed array of text, nullable numbers or nullable dates, kept
 * in one of three dictionaries keyed by column number, with ColumnKinds naming the dictionary and
 * ColumnNames the heading. LoadMatrix fills it from a two-dimensional object array by the runtime
 * types of the cells. LoadRows and LoadRowsSimple fill it from column-major cell lists such as
 * ParseCsvLines and ParseCsvFile return, guessing each column's kind from its text. ReadGrid and
 * CopyTable return a new table with extra rows appended and columns merged by heading, turning
 * clashing kinds into text, while AppendRecords and AppendLines add rows in place. The Get methods
 * convert a column to the kind asked for, and objects() with the object constructor pack and
 * unpack the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;

namespace calsaRen
{
    /// <summary>
    /// Columns are numbered from 0. The loaders and addColumn give each number an entry in
    /// ColumnNames and ColumnKinds, and for kinds 1, 2 and 3 an array in TextColumns, NumberColumns
    /// or DateColumns, while kinds 0 and -1 get no array. Many methods read ColumnKinds[i] for each
    /// i below columnCount, so the numbering must have no gaps, or they throw KeyNotFoundException.
    /// </summary>
    internal class ColumnTable
    {
        /// <summary>
        /// This is the highest row index, not a row count, that LoadMatrix and ReadGrid inspect
        /// when guessing a column's kind. With a one based array and a heading row, rows 2 to 2000
        /// are looked at, which is 1999 data rows. Cells further down are still converted by the
        /// kind chosen from the rows above, so a text cell below them in a number column becomes
        /// null.
        /// </summary>
        private const int MaxRowsToSeekType = 2000;

        /// <summary>
        /// Holds the text cells of each column by column number. A null entry is an empty cell, and
        /// GetTextColumn hands this array out as it is.
        /// </summary>
        internal Dictionary<int, string[]> TextColumns;
        /// <summary>
        /// Holds the number cells of each column, null where a cell was empty or did not parse.
        /// Percentage columns loaded by LoadRows are kept here already divided by 100.
        /// </summary>
        internal Dictionary<int, double?[]> NumberColumns;
        /// <summary>
        /// Holds the date cells of each column, null where a cell was empty or did not match the
        /// expected format.
        /// </summary>
        internal Dictionary<int, DateTime?[]> DateColumns;
        /// <summary>
        /// Only the six entry restore in ColumnTable(object) fills this, and objects() leaves it
        /// out of the array it builds.
        /// </summary>
        internal Dictionary<int, String> Captions;
        /// <summary>
        /// Holds the heading of each column. ReadGrid and CopyTable match the columns of two tables
        /// by comparing these strings exactly.
        /// </summary>
        internal Dictionary<int, String> ColumnNames;
        /// <summary>
        /// Holds the kind of each column: 0 untyped or empty, 1 text, 2 number, 3 date, and -1 for
        /// a column that LoadRows or LoadRowsSimple was told to ignore. The kind says which of the
        /// three data dictionaries holds the column's array.
        /// </summary>
        internal Dictionary<int, int> ColumnKinds;

        private int textColumnCount;
        private int numberColumnCount;
        private int dateColumnCount;
        /// <summary>
        /// Holds the number of columns, which is also the number the next addColumn or
        /// AddUntypedColumn uses. The Set methods refuse column numbers outside 0 to columnCount -
        /// 1.
        /// </summary>
        private int columnCount;
        /// <summary>
        /// Holds the length of the longest column array added since the last reset; untyped columns
        /// add nothing to it. The Set methods accept only arrays of exactly this length, and the
        /// Get methods return arrays of this length when there is nothing to convert.
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Creates an empty table with no columns and zero rows, ready for addColumn or one of the
        /// loaders, which expect the data dictionaries to start empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ColumnTable()
        {
            TextColumns = new Dictionary<int, string[]>();
            NumberColumns = new Dictionary<int, double?[]>();
            DateColumns = new Dictionary<int, DateTime?[]>();
            Captions = new Dictionary<int, string>();
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            textColumnCount = 0;
            numberColumnCount = 0;
            dateColumnCount = 0;
            columnCount = 0;
            rowCount = 0;
        }

        /// <summary>
        /// Loads the matrix with stopAtEmpty false, so every row and column within the array bounds
        /// is kept. containsPropertyNames decides whether the first row holds the headings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ColumnTable(object[,] matrix_source, bool containsPropertyNames)
        {
            TextColumns = new Dictionary<int, string[]>();
            NumberColumns = new Dictionary<int, double?[]>();
            DateColumns = new Dictionary<int, DateTime?[]>();
            Captions = new Dictionary<int, string>();
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            textColumnCount = 0;
            numberColumnCount = 0;
            dateColumnCount = 0;
            columnCount = 0;
            rowCount = 0;

            LoadMatrix(matrix_source, containsPropertyNames, false);
        }

        /// <summary>
        /// Rebuilds a table from the object[] that objects() returns, or from a six entry array
        /// that also carries Captions. The dictionaries in the array are taken over by reference,
        /// so the new table and whatever supplied the array share them, and a change in one shows
        /// in the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ColumnTable(object o)
        {
            // A null argument throws NullReferenceException at GetType. Any argument that is not
            // exactly an object[] returns here before a field is set, so every dictionary stays
            // null and every counter stays 0.
            if (o.GetType() != typeof(object[]))
                return;

            object[] restore = (object[])o;

            // The entries are cast in the fixed order kinds, names, text, numbers, dates,
            // captions; an entry of another type throws InvalidCastException.
            if (restore.Length == 6)
            {
                ColumnKinds = (Dictionary<int, int>)restore[0];
                ColumnNames = (Dictionary<int, string>)restore[1];
                TextColumns = (Dictionary<int, string[]>)restore[2];
                NumberColumns = (Dictionary<int, double?[]>)restore[3];
                DateColumns = (Dictionary<int, DateTime?[]>)restore[4];
                Captions = (Dictionary<int, string>)restore[5];
            }
            else if (restore.Length == 5)
            {
                // Five entries is the layout objects() writes, so Captions stays null after this
                // branch.
                ColumnKinds = (Dictionary<int, int>)restore[0];
                ColumnNames = (Dictionary<int, string>)restore[1];
                TextColumns = (Dictionary<int, string[]>)restore[2];
                NumberColumns = (Dictionary<int, double?[]>)restore[3];
                DateColumns = (Dictionary<int, DateTime?[]>)restore[4];
            }
            else
            {
                // An array of any other length gives an empty table, just as the parameterless
                // constructor does.
                TextColumns = new Dictionary<int, string[]>();
                NumberColumns = new Dictionary<int, double?[]>();
                DateColumns = new Dictionary<int, DateTime?[]>();
                Captions = new Dictionary<int, string>();
                ColumnNames = new Dictionary<int, string>();
                ColumnKinds = new Dictionary<int, int>();
                textColumnCount = 0;
                numberColumnCount = 0;
                dateColumnCount = 0;
                columnCount = 0;
                rowCount = 0;
                return;
            }

            // The counters are not part of the saved array, so they are recomputed from the
            // restored dictionaries. rowCount starts at 0 and is then taken from the arrays below.
            textColumnCount = TextColumns.Count;
            numberColumnCount = NumberColumns.Count;
            dateColumnCount = DateColumns.Count;
            columnCount = ColumnNames.Count;
            rowCount = 0;

            // the row count is taken from the first column that holds data
            for (int i = 0; i < ColumnKinds.Count && rowCount <= 0; i++)
            {
                // The loop looks up ColumnKinds[0], [1] and so on, so it assumes the keys run from
                // 0 without gaps. A kind 0 column is passed over. A kind 1 to 3 column with an
                // empty array leaves rowCount at 0, and the search goes on to the next column.
                if (ColumnKinds[i] == 1)
                    rowCount = TextColumns[i].Length;
                else if (ColumnKinds[i] == 2)
                    rowCount = NumberColumns[i].Length;
                else if (ColumnKinds[i] == 3)
                    rowCount = DateColumns[i].Length;
            }
        }

        /// <summary>
        /// Returns the cell's own ToString text and keeps null as null, so an empty matrix cell
        /// stays an empty text cell.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string ToString(object o)
        {
            if (o == null)
                return null;
            else
                return o.ToString();
        }

        /// <summary>
        /// Converts a matrix or record cell to a date. Null stays null and a boxed DateTime is
        /// returned as it is; anything else is read from its ToString text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DateTime? ToNullableDate(object o)
        {
            if (o == null)
                return null;
            else if (o.GetType() == typeof(DateTime))
                return (DateTime?)o;
            // Try to parse only in the system locale date format 
            DateTime tempDate;
            // DateTime.TryParse with no provider reads the text by the current culture's date
            // formats. The same cell can therefore give different dates, or null, under different
            // culture settings.
            bool successfulParse = DateTime.TryParse(o.ToString(), out tempDate);
            if (successfulParse)
                return tempDate;
            else
                return null;
        }

        /// <summary>
        /// Parses CSV text against one exact format with the invariant culture; the loaders pass
        /// either the shared date format or a column's own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DateTime? ToNullableDate(object s, object format)
        {
            if (s == null)
                return null;
            else
            {
                // Try to parse in the given format 
                DateTime tempDate;
                // Both arguments are cast to string, so a cell of another type throws
                // InvalidCastException. With DateTimeStyles.None, blanks before or after the date
                // that the format does not contain make the parse fail and give null.
                bool successfulParse = DateTime.TryParseExact((string)s, (string)format, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate);
                if (successfulParse)
                    return tempDate;
                else
                    return null;
            }
        }

        /// <summary>
        /// Converts a matrix cell to a number. A boxed double is returned directly and a decimal is
        /// converted. Any other value is read back from its ToString text by the current culture,
        /// so a boxed int 7 gives 7.0, and a boxed bool gives null because True does not parse.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double? ToNullableDouble(object o)
        {
            if (o == null)
                return null;
            else if (o.GetType() == typeof(double))
                return (double?)o;
            else if (o.GetType() == typeof(decimal))
                return Convert.ToDouble(o);
            else
            {
                double tempValue;
                bool successfulParse = double.TryParse(o.ToString(), out tempValue);
                if (successfulParse)
                    return tempValue;
                else
                    return null;
            }
        }

        /// returns null if the text is not a double
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double? StrToDoubleNull(object s)
        {
            if (s == null)
                return null;
            else
            {
                double tempValue;
                bool successfulParse = double.TryParse((string)s, out tempValue);
                if (successfulParse)
                    return tempValue;
                else
                    return null;
            }
        }

        /// returns null if the text is not a double. Uses NumberStyles.Any and the given format provider
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double? ToNullableDouble(object s, object formatProvider)
        {
            // Reads CSV text with NumberStyles.Any and the NumberFormatInfo the loaders build, so
            // group separators, a currency symbol, blanks, an exponent and parentheses are
            // accepted. With decimal separator ',' and group separator '.', the text 1.234,5 gives
            // 1234.5 and (5) gives -5.
            if (s == null)
                return null;
            else
            {
                double tempValue;
                bool successfulParse = double.TryParse((string)s, NumberStyles.Any, (IFormatProvider)formatProvider, out tempValue);
                if (successfulParse)
                    return tempValue;
                else
                    return null;
            }
        }

        /// returns true if the text is a double (NumberStyles.Any) with the given format provider;
        /// values of 1 and more written with a leading zero are not taken as numbers
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsPlainNumber(object s, object formatProvider)
        {
            // Null or empty text is not a number. The argument is cast to string, so any other
            // type throws InvalidCastException. NumberStyles.Any lets text such as 1e3 or (5)
            // count as a number as well.
            if (string.IsNullOrEmpty((string)s))
                return false;

            double tempValue;
            bool successfulParse = double.TryParse((string)s, NumberStyles.Any, (IFormatProvider)formatProvider, out tempValue);
            // A failed parse leaves tempValue at 0, so this test acts only on text that parsed.
            // 007 parses to 7 and starts with '0', so it does not count as a number and its column
            // ends up as text, while 0 and 0.5 still count as numbers.
            if (((string)s)[0] == '0' && tempValue >= 1)
                return false;
            return successfulParse;
        }

        /// returns 0 if empty, 1 if text, 2 if double or 3 if date
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int DetectCellKind(object o)
        {
            if (o == null)
                return 0;

            double tempValue;
            bool successfulParse = double.TryParse(o.ToString(), out tempValue);
            if (successfulParse)
                return 2;

            DateTime tempDate;
            successfulParse = DateTime.TryParse(o.ToString(), out tempDate);
            if (!successfulParse)
                return 1;
            else
                return 3;
        }

        /// <summary>
        /// Packs five dictionaries in the order the object constructor reads them back: kinds,
        /// names, text, numbers, dates. The array holds the dictionaries themselves, not copies.
        /// Captions is not among them, so a table restored from this array has Captions null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal object[] objects()
        {
            object[] stored = new object[5];
            stored[0] = ColumnKinds;
            stored[1] = ColumnNames;
            stored[2] = TextColumns;
            stored[3] = NumberColumns;
            stored[4] = DateColumns;
            return stored;
        }

        /// <summary>
        /// Fills the table from CSV data held column by column: csv[r] is the list of cells of
        /// column r, and entry 0 is the heading when containsPropertyNames is set. Each column gets
        /// the kind named in columnTypes, or else one guessed from its cells, and is stored under
        /// the same number r. Besides text, numbers and dates it recognises percentage columns,
        /// which are stored as numbers divided by 100. Kind 0 and -1 columns are recorded with a
        /// heading and kind but get no array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadRows(List<List<String>> csv, bool containsPropertyNames, String dateFormat, Dictionary<int, String> columnTypes, String nfSeparator, String nfGroupSeparator)
        {
            // A new CultureInfo built from the current culture's LCID has a NumberFormat that can
            // be changed. The separators passed in therefore override the culture's own for this
            // import only, and the thread's culture is left untouched.
            NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(nfGroupSeparator))
                numberFormat.NumberGroupSeparator = nfGroupSeparator;
            if (!string.IsNullOrEmpty(nfSeparator))
            {
                numberFormat.NumberDecimalSeparator = nfSeparator;
            }

            // This is the suffix that marks a percentage cell; the code below removes one
            // character from the end of a cell to take it off.
            string percentSign = ResourceStrings.StringTable.eHJNYN113(25004);
            // Names and kinds start over, but the three data dictionaries are not cleared and
            // receive new entries through Add. A column number already present there throws
            // ArgumentException, so the table should hold no data yet, as after the parameterless
            // constructor.
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int numDbIndex = 0;
            int fromRowIndex = 0;
            // The length of the first column fixes the rows read for every column, and csv[0]
            // throws ArgumentOutOfRangeException when csv is empty. Cells are copied below through
            // csv[r][row_index], so each column that gets an array needs at least as many cells as
            // the first one.
            int toRowIndex = csv[0].Count - 1;

            for (int r = 0, loopTo = csv.Count - 1; r <= loopTo; r++)
            {
                int columnType = 0; // 0 empty, 1 text, 2 number, 3 date, 12 percentage, -1 ignored
                // A type string from columnTypes is compared with strings from the resource table:
                // an exact match means text, number or ignore, and a prefix match means date. Any
                // other string leaves 0, and the column is then guessed like a column with no
                // entry.
                if (columnTypes != null && columnTypes.ContainsKey(r))
                {
                    if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25010))
                        columnType = 1;
                    else if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25022))
                        columnType = 2;
                    else if (columnTypes[r].StartsWith(ResourceStrings.StringTable.eHJNYN113(25038)))
                        columnType = 3;
                    else if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25052))
                        columnType = -1; // this is to ignore the column during the import
                }

                // Guessing runs only when no type was given. It scans the rows below any heading
                // to the end of the column and stops early once the column has become text.
                if (columnType == 0)
                {
                    int firstCellRowIndex = fromRowIndex;
                    if (containsPropertyNames)
                        firstCellRowIndex++;

                    for (int cellRowIndex = firstCellRowIndex; cellRowIndex <= toRowIndex; cellRowIndex++) // cells content type determination
                    {
                        String temp = csv[r].ElementAtOrDefault(cellRowIndex);
                        int thisCellType = 0;
                        // Empty cells, and cells equal to resource string 25064, are skipped and
                        // have no say in the kind.
                        if (!string.IsNullOrEmpty(temp) && temp != ResourceStrings.StringTable.eHJNYN113(25064))
                        {
                            thisCellType = 1;
                            // The tests run in a fixed order. A cell that fits the date format
                            // counts as a date even if it would also parse as a number, and the
                            // percentage test runs only for a cell that is neither. A cell such as
                            // 45% counts as a percentage when 45 on its own is a plain number.
                            if (ToNullableDate(temp, dateFormat).HasValue)
                                thisCellType = 3;
                            else if (IsPlainNumber(temp, numberFormat))
                                thisCellType = 2;
                            else if (temp.EndsWith(percentSign) && IsPlainNumber(temp.Substring(0, temp.Length - 1), numberFormat))
                                thisCellType = 12;

                            if (thisCellType != 0)
                            {
                                // The first typed cell fixes the column's kind, and any later cell
                                // of another kind turns the column to text, which ends the scan.
                                // Cells 1, 2, x give number, number, then text. A 1 followed by 5%
                                // also gives text, because number and percentage cells do not mix.
                                switch (columnType)
                                {
                                    case 0:
                                        if (thisCellType == 2)
                                            columnType = 2;
                                        else if (thisCellType == 3)
                                            columnType = 3;
                                        else if (thisCellType == 12)
                                            columnType = 12;
                                        else
                                            columnType = 1;
                                        break;
                                    case 2:
                                        // mixed content, switch to text column
                                        if (thisCellType != 2)
                                            columnType = 1;
                                        break;
                                    case 3:
                                        if (thisCellType != 3)
                                            columnType = 1;
                                        break;
                                    case 12:
                                        if (thisCellType != 12)
                                            columnType = 1;
                                        break;
                                }
                            }

                            // no need to keep cycling once the column is text
                            if (columnType == 1)
                                break;
                        }
                    }
                }

                // ColumnKinds has no percentage kind, so such a column is recorded as a number
                // column; its values are divided by 100 further down.
                if (columnType == 12) // percentages are stored as numbers
                    ColumnKinds.Add(numDbIndex, 2);
                else
                    ColumnKinds.Add(numDbIndex, columnType);

                // Data starts after the heading row when there is one. With 11 cells in the first
                // column and headings, toRowIndex is 10, addIndex is 1 and arraySize is 10.
                // Without headings all 11 cells are data.
                int addIndex = fromRowIndex;
                if (containsPropertyNames)
                    addIndex++;
                int arraySize = 1 + toRowIndex - addIndex;

                // Text cells are copied as they are, including empty strings and nulls.
                if (columnType == 1)
                {
                    var t_col = new string[arraySize];
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                        t_col[row_index - addIndex] = csv[r][row_index];
                    TextColumns.Add(numDbIndex, t_col);
                    textColumnCount = TextColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 2)
                {
                    var t_col = new double?[arraySize];
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                    {
                        String temp = csv[r][row_index];
                        // A cell that does not parse with the import's number format becomes null.
                        // This includes text in a column declared as number through columnTypes.
                        t_col[row_index - addIndex] = ToNullableDouble(temp, numberFormat);
                    }
                    NumberColumns.Add(numDbIndex, t_col);
                    numberColumnCount = NumberColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 3)
                {
                    var t_col = new DateTime?[arraySize];
                    // When the column's type string starts with resource string 25072, the date
                    // format is the rest of that type string after its first five characters.
                    // Otherwise the shared dateFormat applies.
                    var givenColumnFormat = dateFormat;
                    if (columnTypes != null && columnTypes.ContainsKey(r) && columnTypes[r].StartsWith(ResourceStrings.StringTable.eHJNYN113(25072)))
                        givenColumnFormat = columnTypes[r].Substring(5);
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                    {
                        String temp = csv[r][row_index];
                        // A cell that does not match the format exactly becomes null.
                        t_col[row_index - addIndex] = ToNullableDate(temp, givenColumnFormat);
                    }
                    DateColumns.Add(numDbIndex, t_col);
                    dateColumnCount = DateColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 12)
                {
                    var t_col = new double?[arraySize];
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                    {
                        String temp = csv[r][row_index];
                        // The last character is dropped before parsing, so 45% gives 45 and then
                        // 0.45, and with decimal separator ',' the cell 12,5% gives 0.125. Empty
                        // cells and cells that do not parse stay null.
                        double? parsed = string.IsNullOrEmpty(temp) ? null : ToNullableDouble(temp.Substring(0, temp.Length - 1), numberFormat);
                        t_col[row_index - addIndex] = parsed.HasValue ? parsed.Value / 100d : (double?)null;
                    }
                    NumberColumns.Add(numDbIndex, t_col);
                    numberColumnCount = NumberColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }

                // The heading comes from the column's first cell only when headings are on and
                // that cell is not empty. Otherwise it is resource string 25086 followed by the
                // column letter, so column r = 2 is named with C. Every column gets a name,
                // including ignored and empty ones.
                string heading = csv[r][0];
                if (containsPropertyNames && !string.IsNullOrEmpty(heading))
                {
                    ColumnNames.Add(numDbIndex, heading.Trim());
                }
                else
                {
                    ColumnNames.Add(numDbIndex, ResourceStrings.StringTable.eHJNYN113(25086) + ToColumnName(r));
                }

                // ColumnNames gains one entry for each csv column, so after the loop columnCount
                // equals csv.Count.
                columnCount = ColumnNames.Count;
                numDbIndex++;
            }
        }

        /// <summary>
        /// Works like LoadRows, with the same rules for rows, headings, type strings and date
        /// formats, but knows only text, number and date. There is no percentage kind, so a cell
        /// such as 5% makes its column text. Its type strings and name prefix come from their own
        /// resource lookups.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadRowsSimple(List<List<String>> csv, bool containsPropertyNames, String dateFormat, Dictionary<int, String> columnTypes, String nfSeparator, String nfGroupSeparator)
        {
            NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(nfGroupSeparator))
                numberFormat.NumberGroupSeparator = nfGroupSeparator;
            if (!string.IsNullOrEmpty(nfSeparator))
            {
                numberFormat.NumberDecimalSeparator = nfSeparator;
            }

            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int numDbIndex = 0;
            int fromRowIndex = 0;
            int toRowIndex = csv[0].Count - 1;

            for (int r = 0, loopTo = csv.Count - 1; r <= loopTo; r++)
            {
                int columnType = 0;
                if (columnTypes != null && columnTypes.ContainsKey(r))
                {
                    if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25098))
                        columnType = 1;
                    else if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25110))
                        columnType = 2;
                    else if (columnTypes[r].StartsWith(ResourceStrings.StringTable.eHJNYN113(25126)))
                        columnType = 3;
                    else if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25140))
                        columnType = -1; // this is to ignore the column during the import
                }

                if (columnType == 0)
                {
                    int firstCellRowIndex = fromRowIndex;
                    if (containsPropertyNames)
                        firstCellRowIndex++;

                    for (int cellRowIndex = firstCellRowIndex; cellRowIndex <= toRowIndex; cellRowIndex++) // cells content type determination
                    {
                        String temp = csv[r].ElementAtOrDefault(cellRowIndex);
                        int thisCellType = 0;
                        // Unlike LoadRows, no marker string counts as empty here, so any non empty
                        // cell takes part in the guess.
                        if (!string.IsNullOrEmpty(temp))
                        {
                            thisCellType = 1;
                            if (ToNullableDate(temp, dateFormat).HasValue)
                                thisCellType = 3;
                            else if (IsPlainNumber(temp, numberFormat))
                                thisCellType = 2;

                            if (thisCellType != 0)
                            {
                                switch (columnType)
                                {
                                    case 0:
                                        if (thisCellType == 2)
                                            columnType = 2;
                                        else if (thisCellType == 3)
                                            columnType = 3;
                                        else
                                            columnType = 1;
                                        break;
                                    case 2:
                                        // mixed content, switch to text column
                                        if (thisCellType != 2)
                                            columnType = 1;
                                        break;
                                    case 3:
                                        if (thisCellType != 3)
                                            columnType = 1;
                                        break;
                                }
                            }

                            if (columnType == 1)
                                break;
                        }
                    }
                }

                // The kind is stored as it is, so an ignored column keeps -1 and an all empty
                // column keeps 0, and neither gets an array below.
                ColumnKinds.Add(numDbIndex, columnType);

                int addIndex = fromRowIndex;
                if (containsPropertyNames)
                    addIndex++;
                int arraySize = 1 + toRowIndex - addIndex;

                if (columnType == 1)
                {
                    var t_col = new string[arraySize];
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                        t_col[row_index - addIndex] = csv[r][row_index];
                    TextColumns.Add(numDbIndex, t_col);
                    textColumnCount = TextColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 2)
                {
                    var t_col = new double?[arraySize];
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                    {
                        String temp = csv[r][row_index];
                        t_col[row_index - addIndex] = ToNullableDouble(temp, numberFormat);
                    }
                    NumberColumns.Add(numDbIndex, t_col);
                    numberColumnCount = NumberColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 3)
                {
                    var t_col = new DateTime?[arraySize];
                    var givenColumnFormat = dateFormat;
                    if (columnTypes != null && columnTypes.ContainsKey(r) && columnTypes[r].StartsWith(ResourceStrings.StringTable.eHJNYN113(25152)))
                        givenColumnFormat = columnTypes[r].Substring(5);
                    for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                    {
                        String temp = csv[r][row_index];
                        t_col[row_index - addIndex] = ToNullableDate(temp, givenColumnFormat);
                    }
                    DateColumns.Add(numDbIndex, t_col);
                    dateColumnCount = DateColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }

                string heading = csv[r][0];
                if (containsPropertyNames && !string.IsNullOrEmpty(heading))
                {
                    ColumnNames.Add(numDbIndex, heading.Trim());
                }
                else
                {
                    ColumnNames.Add(numDbIndex, ResourceStrings.StringTable.eHJNYN113(25166) + ToColumnName(r));
                }

                columnCount = ColumnNames.Count;
                numDbIndex++;
            }
        }

        /// <summary>
        /// Fills the table from a two-dimensional object array with any lower bounds, one column at
        /// a time, choosing each column's kind from the runtime types of its cells rather than from
        /// their text. With stopAtEmpty, the data ends at the first empty cell of the first column
        /// and at the first column whose first data cell is empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadMatrix(object[,] matrix, bool containsPropertyNames, bool stopAtEmpty)
        {
            // Names and kinds start over, but the data dictionaries are not cleared, so the table
            // should hold no data yet; the constructor that calls this method starts empty.
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int columnIndex = 0;
            // The lower bounds are read rather than assumed, because such arrays can start at 1 or
            // at 0. The way headings are generated further down depends on which one it is.
            int rowLow = matrix.GetLowerBound(0);
            int rowHigh = matrix.GetUpperBound(0);
            int colLow = matrix.GetLowerBound(1);
            int colHigh = matrix.GetUpperBound(1);

            // the data ends with the first empty cell of the first column
            if (stopAtEmpty)
            {
                for (int row = rowLow; row <= rowHigh; row++)
                {
                    object firstCell = matrix[row, colLow];
                    if (firstCell == null || string.IsNullOrEmpty(firstCell.ToString()))
                    {
                        // With rows 1 to 10 and the first empty cell of the first column in row 6,
                        // rowHigh becomes 5, and rows 6 to 10 are ignored for every column. A
                        // heading row takes part in this test too.
                        rowHigh = row - 1;
                        break;
                    }
                }
            }

            for (int col = colLow; col <= colHigh; col++)
            {
                int columnType = 0;
                int firstRow = rowLow;
                int lastRow = rowHigh;
                if (containsPropertyNames)
                    firstRow++;
                // lastRow is an array index, so the effect of the cap depends on the lower bound:
                // with a one based array and headings, the scan covers rows 2 to 2000.
                if (lastRow > MaxRowsToSeekType)
                    lastRow = MaxRowsToSeekType;

                for (int row = firstRow; row <= lastRow; row++)
                {
                    object cell = matrix[row, col];
                    if (cell == null || string.IsNullOrEmpty(cell.ToString()))
                    {
                        // Empty cells are skipped. The exception is stopAtEmpty with an empty
                        // first data cell: the scan then stops with kind 0, loading ends just
                        // below, and this column and every column after it are left out.
                        if (stopAtEmpty && row == firstRow)
                            break;
                        continue;
                    }

                    // The kind comes from the cell's runtime type: a string is text, a DateTime is
                    // a date, and any other non empty value, such as a double, an int or a bool,
                    // counts as a number.
                    int cellType = 2;
                    if (cell.GetType() == typeof(string))
                        cellType = 1;
                    else if (cell.GetType() == typeof(DateTime))
                        cellType = 3;

                    // The rule is the same as in the CSV loaders: the first typed cell sets the
                    // kind, and a cell of another kind turns the column to text, which ends the
                    // scan. A column of doubles containing one string becomes text.
                    switch (columnType)
                    {
                        case 0:
                            if (cellType == 2)
                                columnType = 2;
                            else if (cellType == 3)
                                columnType = 3;
                            else
                                columnType = 1;
                            break;
                        case 2:
                            if (cellType != 2)
                                columnType = 1;
                            break;
                        case 3:
                            if (cellType != 3)
                                columnType = 1;
                            break;
                    }

                    if (columnType == 1)
                        break;
                }

                // an empty column ends the data
                if (stopAtEmpty && columnType == 0)
                    return;

                // Without stopAtEmpty, a column with no non empty scanned cell is kept as kind 0,
                // with a heading but no array.
                ColumnKinds.Add(columnIndex, columnType);

                int firstDataRow = rowLow;
                if (containsPropertyNames)
                    firstDataRow++;
                // With rows 1 to 10 and headings, firstDataRow is 2 and arraySize is 9. Every row
                // up to rowHigh is converted, not only the rows that were scanned.
                int arraySize = 1 + rowHigh - firstDataRow;

                if (columnType == 1)
                {
                    var t_col = new string[arraySize];
                    for (int row = firstDataRow; row <= rowHigh; row++)
                        t_col[row - firstDataRow] = ToString(matrix[row, col]);
                    TextColumns.Add(columnIndex, t_col);
                    textColumnCount = TextColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 2)
                {
                    var t_col = new double?[arraySize];
                    for (int row = firstDataRow; row <= rowHigh; row++)
                        t_col[row - firstDataRow] = ToNullableDouble(matrix[row, col]);
                    NumberColumns.Add(columnIndex, t_col);
                    numberColumnCount = NumberColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }
                else if (columnType == 3)
                {
                    var t_col = new DateTime?[arraySize];
                    for (int row = firstDataRow; row <= rowHigh; row++)
                        t_col[row - firstDataRow] = ToNullableDate(matrix[row, col]);
                    DateColumns.Add(columnIndex, t_col);
                    dateColumnCount = DateColumns.Count;
                    if (t_col.Length > rowCount)
                        rowCount = t_col.Length;
                }

                // Headings come from the first array row. An empty heading is stored as an empty
                // string, not as a generated name.
                if (containsPropertyNames)
                {
                    object heading = matrix[matrix.GetLowerBound(0), col];
                    if (heading == null || string.IsNullOrEmpty(heading.ToString()))
                        ColumnNames.Add(columnIndex, string.Empty);
                    else
                        ColumnNames.Add(columnIndex, heading.ToString().Trim());
                }
                else if (colLow == 1)
                {
                    // For a one based array the column number is used as it is, so column 1 gets
                    // the letter A. A zero based array goes through ToColumnName, which adds one,
                    // so column 0 also gets A.
                    ColumnNames.Add(columnIndex, ResourceStrings.StringTable.eHJNYN113(25178) + ToColumnLetters(col));
                }
                else
                {
                    ColumnNames.Add(columnIndex, ResourceStrings.StringTable.eHJNYN113(25190) + ToColumnName(col));
                }

                columnIndex++;
                // columnIndex counts stored columns from 0 whatever the array's lower bound, and
                // columnCount follows it.
                columnCount = columnIndex;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetMaxRowCount()
        {
            return rowCount;
        }

        /// returns a new table holding these columns followed by the rows of the matrix (first matrix row = headings)
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ColumnTable ReadGrid(object[,] matrix)
        {
            // The result is a new table. This table's columns are copied into arrays long enough
            // for the old and the new rows, and the matrix columns are then matched by heading and
            // written after the old rows. This table itself is not changed.
            ColumnTable result = new ColumnTable();
            int rowLow = matrix.GetLowerBound(0);
            int rowHigh = matrix.GetUpperBound(0);
            int colLow = matrix.GetLowerBound(1);
            int colHigh = matrix.GetUpperBound(1);
            // The first matrix row holds headings, so rows 1 to 4 bring 3 data rows. A matrix with
            // only a heading row returns this same table, not a copy.
            int addedRows = rowHigh - rowLow;
            if (addedRows == 0)
                return this;
            // With 10 rows held and 3 added, every array in the result has 13 cells: 0 to 9 for
            // the old rows and 10 to 12 for the matrix rows.
            int newSize = rowCount + addedRows;

            for (int i = 0; i < columnCount; i++)
            {
                if (ColumnKinds[i] == 1)
                {
                    string[] source = TextColumns[i];
                    string[] target = new string[newSize];
                    // Only the first rowCount cells are copied; the cells after them stay null
                    // until the matrix rows are written.
                    for (int row = 0; row < rowCount; row++)
                        target[row] = source[row];
                    result.addColumn(target, ColumnNames[i]);
                }
                else if (ColumnKinds[i] == 2)
                {
                    double?[] source = NumberColumns[i];
                    double?[] target = new double?[newSize];
                    for (int row = 0; row < rowCount; row++)
                        target[row] = source[row];
                    result.addColumn(target, ColumnNames[i]);
                }
                else if (ColumnKinds[i] == 3)
                {
                    DateTime?[] source = DateColumns[i];
                    DateTime?[] target = new DateTime?[newSize];
                    for (int row = 0; row < rowCount; row++)
                        target[row] = source[row];
                    result.addColumn(target, ColumnNames[i]);
                }
                else
                {
                    // Untyped columns are carried over with their heading and kind 0, so each
                    // column keeps the same number in the result as in this table.
                    result.AddUntypedColumn(ColumnNames[i]);
                }
            }

            int firstRow = rowLow + 1;
            for (int col = colLow; col <= colHigh; col++)
            {
                // The heading is the first matrix row's text, used without trimming. If that cell
                // is empty, a letter name is generated as in LoadMatrix, so a column without a
                // heading can still match a column with the same generated name.
                string heading = "";
                object headingCell = matrix[rowLow, col];
                if (headingCell != null && !string.IsNullOrEmpty(headingCell.ToString()))
                    heading = headingCell.ToString();
                else if (colLow == 1)
                    heading = ResourceStrings.StringTable.eHJNYN113(25202) + ToColumnLetters(col);
                else
                    heading = ResourceStrings.StringTable.eHJNYN113(25214) + ToColumnName(col);

                int columnType = 0;
                // Kinds are guessed as in LoadMatrix on row indexes up to MaxRowsToSeekType,
                // except that empty cells are only skipped and never end the scan.
                int lastScanRow = rowHigh;
                if (lastScanRow > MaxRowsToSeekType)
                    lastScanRow = MaxRowsToSeekType;
                for (int row = firstRow; row <= lastScanRow; row++)
                {
                    object cell = matrix[row, col];
                    int cellType = 0;
                    if (cell != null && !string.IsNullOrEmpty(cell.ToString()))
                    {
                        cellType = 2;
                        if (cell.GetType() == typeof(string))
                            cellType = 1;
                        else if (cell.GetType() == typeof(DateTime))
                            cellType = 3;
                    }

                    if (cellType != 0)
                    {
                        switch (columnType)
                        {
                            case 0:
                                if (cellType == 2)
                                    columnType = 2;
                                else if (cellType == 3)
                                    columnType = 3;
                                else
                                    columnType = 1;
                                break;
                            case 2:
                                if (cellType != 2)
                                    columnType = 1;
                                break;
                            case 3:
                                if (cellType != 3)
                                    columnType = 1;
                                break;
                        }
                    }

                    if (columnType == 1)
                        break;
                }

                // look for an existing column with the same heading
                int targetIndex = -1;
                for (int i = 0; i < columnCount; i++)
                {
                    // Headings are compared exactly, case and blanks included, against this
                    // table's names only. Every branch below breaks on a name match, so the first
                    // column with that name is the target.
                    if (heading != ColumnNames[i])
                        continue;

                    if (columnType == ColumnKinds[i])
                    {
                        targetIndex = i;
                        break;
                    }

                    // A target that holds data of another kind becomes text. Its old cells are
                    // turned into strings by GetTextColumn and copied into a longer array, and the
                    // matrix cells are then written as text. A number 5 and a text x under one
                    // heading give a text column holding 5 and x.
                    if (ColumnKinds[i] > 0)
                    {
                        // different types - the column becomes a text column
                        columnType = 1;
                        string[] existing = GetTextColumn(i);
                        string[] converted = new string[newSize];
                        Array.Copy(existing, converted, existing.Length);
                        result.SetTextColumn(i, converted, heading);
                        targetIndex = i;
                        break;
                    }

                    // A target of kind 0 or below takes the kind of the matrix column and gets an
                    // empty array of the full new length.
                    if (columnType == 1)
                    {
                        result.SetTextColumn(i, new string[newSize], heading);
                        targetIndex = i;
                        break;
                    }
                    if (columnType == 2)
                    {
                        result.SetNumberColumn(i, new double?[newSize], heading);
                        targetIndex = i;
                        break;
                    }
                    if (columnType == 3)
                    {
                        result.SetDateColumn(i, new DateTime?[newSize], heading);
                        targetIndex = i;
                        break;
                    }
                }

                // A heading not found in this table adds a new column after the existing ones,
                // empty in the old rows. A matrix column with no data and no match adds nothing.
                // Two matrix columns with the same new heading are both added, because only this
                // table's names are searched.
                if (targetIndex == -1)
                {
                    if (columnType == 1)
                    {
                        string[] values = new string[newSize];
                        for (int row = firstRow; row <= rowHigh; row++)
                            values[row - firstRow + rowCount] = ToString(matrix[row, col]);
                        result.addColumn(values, heading);
                    }
                    else if (columnType == 2)
                    {
                        double?[] values = new double?[newSize];
                        for (int row = firstRow; row <= rowHigh; row++)
                            values[row - firstRow + rowCount] = ToNullableDouble(matrix[row, col]);
                        result.addColumn(values, heading);
                    }
                    else if (columnType == 3)
                    {
                        DateTime?[] values = new DateTime?[newSize];
                        for (int row = firstRow; row <= rowHigh; row++)
                            values[row - firstRow + rowCount] = ToNullableDate(matrix[row, col]);
                        result.addColumn(values, heading);
                    }
                }
                else if (columnType == 1)
                {
                    // The target array is the one held by result, so writing into it fills the
                    // result's column in place.
                    string[] values = result.TextColumns[targetIndex];
                    for (int row = firstRow; row <= rowHigh; row++)
                        values[row - firstRow + rowCount] = ToString(matrix[row, col]);
                }
                else if (columnType == 2)
                {
                    double?[] values = result.NumberColumns[targetIndex];
                    for (int row = firstRow; row <= rowHigh; row++)
                        values[row - firstRow + rowCount] = ToNullableDouble(matrix[row, col]);
                }
                else if (columnType == 3)
                {
                    DateTime?[] values = result.DateColumns[targetIndex];
                    for (int row = firstRow; row <= rowHigh; row++)
                        values[row - firstRow + rowCount] = ToNullableDate(matrix[row, col]);
                }
            }

            return result;
        }

        /// returns a new table holding these columns followed by the rows of the other table
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ColumnTable CopyTable(ColumnTable other)
        {
            // Works like ReadGrid, but takes the new rows, headings and kinds from another table.
            // Columns are matched by heading, the other table's rows follow this table's rows, and
            // a kind clash makes the column text. This table is not changed, but other can be,
            // because a clashing column of other is switched to text in place.
            ColumnTable result = new ColumnTable();
            // other.rowCount is the length of the longest of other's arrays. When it is 0, this
            // same table is returned, not a copy.
            int addedRows = other.rowCount;
            if (addedRows == 0)
                return this;
            int newSize = rowCount + addedRows;

            for (int i = 0; i < columnCount; i++)
            {
                if (ColumnKinds[i] == 1)
                {
                    string[] source = TextColumns[i];
                    string[] target = new string[newSize];
                    for (int row = 0; row < rowCount; row++)
                        target[row] = source[row];
                    result.addColumn(target, ColumnNames[i]);
                }
                else if (ColumnKinds[i] == 2)
                {
                    double?[] source = NumberColumns[i];
                    double?[] target = new double?[newSize];
                    for (int row = 0; row < rowCount; row++)
                        target[row] = source[row];
                    result.addColumn(target, ColumnNames[i]);
                }
                else if (ColumnKinds[i] == 3)
                {
                    DateTime?[] source = DateColumns[i];
                    DateTime?[] target = new DateTime?[newSize];
                    for (int row = 0; row < rowCount; row++)
                        target[row] = source[row];
                    result.addColumn(target, ColumnNames[i]);
                }
                else
                {
                    result.AddUntypedColumn(ColumnNames[i]);
                }
            }

            for (int otherIndex = 0; otherIndex < other.columnCount; otherIndex++)
            {
                string heading = other.ColumnNames[otherIndex];
                // The other table's kind is used as it is, with no guessing, and kind 0 columns
                // take part in matching too.
                int columnType = other.ColumnKinds[otherIndex];

                // look for an existing column with the same heading
                int targetIndex = -1;
                for (int i = 0; i < columnCount; i++)
                {
                    if (heading != ColumnNames[i])
                        continue;

                    if (columnType == ColumnKinds[i])
                    {
                        targetIndex = i;
                        break;
                    }

                    if (ColumnKinds[i] > 0)
                    {
                        // different types - both columns become text columns
                        columnType = 1;
                        // This table's cells become strings through GetTextColumn. The other
                        // table's column is replaced by its own text form, so the copy below can
                        // read it from other.TextColumns.
                        string[] existing = GetTextColumn(i);
                        string[] converted = new string[newSize];
                        Array.Copy(existing, converted, existing.Length);
                        result.SetTextColumn(i, converted, heading);
                        string[] otherText = other.GetTextColumn(otherIndex);
                        other.SetTextColumn(otherIndex, otherText, heading);
                        targetIndex = i;
                        break;
                    }

                    if (columnType == 1)
                    {
                        result.SetTextColumn(i, new string[newSize], heading);
                        targetIndex = i;
                        break;
                    }
                    if (columnType == 2)
                    {
                        result.SetNumberColumn(i, new double?[newSize], heading);
                        targetIndex = i;
                        break;
                    }
                    if (columnType == 3)
                    {
                        result.SetDateColumn(i, new DateTime?[newSize], heading);
                        targetIndex = i;
                        break;
                    }
                }

                if (targetIndex == -1)
                {
                    if (columnType == 1)
                    {
                        string[] values = new string[newSize];
                        // Only addedRows cells are read from the other table's column, so each of
                        // its arrays needs at least other.rowCount cells.
                        for (int row = 0; row < addedRows; row++)
                            values[row + rowCount] = other.TextColumns[otherIndex][row];
                        result.addColumn(values, heading);
                    }
                    else if (columnType == 2)
                    {
                        double?[] values = new double?[newSize];
                        for (int row = 0; row < addedRows; row++)
                            values[row + rowCount] = other.NumberColumns[otherIndex][row];
                        result.addColumn(values, heading);
                    }
                    else if (columnType == 3)
                    {
                        DateTime?[] values = new DateTime?[newSize];
                        for (int row = 0; row < addedRows; row++)
                            values[row + rowCount] = other.DateColumns[otherIndex][row];
                        result.addColumn(values, heading);
                    }
                    else
                    {
                        // An untyped column of the other table that has no match is carried over
                        // as untyped.
                        result.AddUntypedColumn(heading);
                    }
                }
                else if (columnType == 1)
                {
                    string[] values = result.TextColumns[targetIndex];
                    for (int row = 0; row < addedRows; row++)
                        values[row + rowCount] = other.TextColumns[otherIndex][row];
                }
                else if (columnType == 2)
                {
                    double?[] values = result.NumberColumns[targetIndex];
                    for (int row = 0; row < addedRows; row++)
                        values[row + rowCount] = other.NumberColumns[otherIndex][row];
                }
                else if (columnType == 3)
                {
                    DateTime?[] values = result.DateColumns[targetIndex];
                    for (int row = 0; row < addedRows; row++)
                        values[row + rowCount] = other.DateColumns[otherIndex][row];
                }
            }

            return result;
        }

        /// <summary>
        /// Appends a text column under the next column number, columnCount. The array is stored by
        /// reference, not copied. Dictionary.Add throws ArgumentException if that number is already
        /// a key. rowCount grows to the array's length when the array is longer, so a shorter array
        /// leaves columns of different lengths.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void addColumn(string[] columnData, string columnHeading)
        {
            TextColumns.Add(columnCount, columnData);
            ColumnNames.Add(columnCount, columnHeading);
            ColumnKinds.Add(columnCount, 1);
            textColumnCount++;
            columnCount++;
            if (columnData.Length > rowCount)
                rowCount = columnData.Length;
        }

        /// <summary>
        /// Number counterpart of the text addColumn: it uses kind 2, with the same rules for
        /// numbering and rowCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void addColumn(double?[] columnData, string columnHeading)
        {
            NumberColumns.Add(columnCount, columnData);
            ColumnNames.Add(columnCount, columnHeading);
            ColumnKinds.Add(columnCount, 2);
            numberColumnCount++;
            columnCount++;
            if (columnData.Length > rowCount)
                rowCount = columnData.Length;
        }

        /// <summary>
        /// Date counterpart of the text addColumn: it uses kind 3, with the same rules for
        /// numbering and rowCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void addColumn(DateTime?[] columnData, string columnHeading)
        {
            DateColumns.Add(columnCount, columnData);
            ColumnNames.Add(columnCount, columnHeading);
            ColumnKinds.Add(columnCount, 3);
            dateColumnCount++;
            columnCount++;
            if (columnData.Length > rowCount)
                rowCount = columnData.Length;
        }

        /// <summary>
        /// Appends a column with a heading and kind 0 but no array, and leaves rowCount as it is.
        /// The Get methods answer for such a column with new arrays of rowCount nulls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddUntypedColumn(string columnHeading)
        {
            ColumnNames.Add(columnCount, columnHeading);
            ColumnKinds.Add(columnCount, 0);
            columnCount++;
        }

        /// <summary>
        /// Puts a number array in place of the column's current array, whatever its kind, sets the
        /// kind to 2 and keeps the heading. The array length is not compared with rowCount. The
        /// column number must already be in ColumnKinds, or the lookup throws KeyNotFoundException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ReplaceNumberColumn(int columnNumber, double?[] columnData)
        {
            // The old array is removed first, so when the column already holds numbers, the Add
            // below does not meet a duplicate key.
            if (ColumnKinds[columnNumber] == 1)
                TextColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 2)
                NumberColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 3)
                DateColumns.Remove(columnNumber);

            NumberColumns.Add(columnNumber, columnData);
            ColumnKinds[columnNumber] = 2;
        }

        /// <summary>
        /// Date counterpart of ReplaceNumberColumn: it removes whatever array the column holds,
        /// adds the date array and sets the kind to 3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ReplaceDateColumn(int columnNumber, DateTime?[] columnData)
        {
            if (ColumnKinds[columnNumber] == 1)
                TextColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 2)
                NumberColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 3)
                DateColumns.Remove(columnNumber);

            DateColumns.Add(columnNumber, columnData);
            ColumnKinds[columnNumber] = 3;
        }

        /// <summary>
        /// Returns the column as dates whatever its kind. Text is parsed, numbers are read as OLE
        /// Automation dates, a date column returns its own array, and an untyped column gives
        /// rowCount nulls. Each conversion keeps the length of the source array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DateTime?[] GetDateColumn(int columnNumber)
        {
            DateTime?[] returnArray;
            if (ColumnKinds[columnNumber] == 1)
            {
                string[] values = TextColumns[columnNumber];
                returnArray = new DateTime?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    string value = values[row];
                    // DateTime.Parse reads by the current culture and throws FormatException for a
                    // non null cell that is not a date, so one bad cell stops the whole
                    // conversion. GetDateColumnWithFormat turns such cells into null instead.
                    if (value != null)
                        returnArray[row] = DateTime.Parse(value);
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 2)
            {
                double?[] values = NumberColumns[columnNumber];
                returnArray = new DateTime?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    double? value = values[row];
                    // FromOADate counts days from 30 December 1899, so 1.5 gives noon on 31
                    // December 1899.
                    if (value.HasValue)
                        returnArray[row] = DateTime.FromOADate(value.Value);
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 3)
            {
                // The stored array itself is returned, so writing into it changes the table.
                bool success = DateColumns.TryGetValue(columnNumber, out returnArray);
                if (success)
                    return returnArray;
                return new DateTime?[rowCount];
            }
            return new DateTime?[rowCount];
        }

        /// <summary>
        /// Returns the column as dates like GetDateColumn does, except that text cells are read
        /// against one exact format with the invariant culture and become null when they do not
        /// match.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DateTime?[] GetDateColumnWithFormat(int columnNumber, string format)
        {
            DateTime?[] returnArray;
            if (ColumnKinds[columnNumber] == 1)
            {
                string[] values = TextColumns[columnNumber];
                returnArray = new DateTime?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    string value = values[row];
                    bool parsed = false;
                    // date is stored only when the parse succeeded, so its starting value never
                    // reaches the result.
                    DateTime date = DateTime.Today;
                    if (value != null)
                        parsed = DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                    if (parsed)
                        returnArray[row] = date;
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 2)
            {
                double?[] values = NumberColumns[columnNumber];
                returnArray = new DateTime?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    double? value = values[row];
                    if (value.HasValue)
                        returnArray[row] = DateTime.FromOADate(value.Value);
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 3)
            {
                bool success = DateColumns.TryGetValue(columnNumber, out returnArray);
                if (!success)
                    return new DateTime?[rowCount];
                return returnArray;
            }
            return new DateTime?[rowCount];
        }

        /// <summary>
        /// Returns the column as numbers whatever its kind. Text is parsed, a number column returns
        /// its own array, dates become OLE Automation day numbers, and an untyped column gives
        /// rowCount nulls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal double?[] GetNumberColumn(int columnNumber)
        {
            double?[] returnArray;
            if (ColumnKinds[columnNumber] == 1)
            {
                string[] values = TextColumns[columnNumber];
                returnArray = new double?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    string value = values[row];
                    if (value == null)
                        continue;
                    double number;
                    // The first attempt uses the current culture with the default styles, which
                    // allow thousands separators but not a currency symbol or a percent sign.
                    bool success = double.TryParse(value, out number);
                    if (!success)
                    {
                        // keep only the digits, and a sign or decimal separator before a digit, and
                        // try again
                        string signs = NumberFormatInfo.CurrentInfo.NegativeSign + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                        // With a culture that uses '.' and '-', the text $1,234.50 fails at first,
                        // then loses the '$' and the ',' and parses as 1234.5, while -5 kg gives
                        // -5. Text with no digits becomes empty and stays null.
                        StringBuilder digits = new StringBuilder(value.Length);
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (char.IsDigit(value, i) || (signs.IndexOf(value[i]) >= 0 && i + 1 < value.Length && char.IsDigit(value, i + 1)))
                                digits.Append(value[i]);
                        }
                        value = digits.ToString();
                        success = double.TryParse(value, out number);
                    }
                    if (success)
                        returnArray[row] = number;
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 2)
            {
                // The stored array itself is returned. If the entry is missing from NumberColumns,
                // the result is an empty array, not rowCount nulls.
                bool success = NumberColumns.TryGetValue(columnNumber, out returnArray);
                if (!success)
                    return new double?[0];
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 3)
            {
                DateTime?[] values = DateColumns[columnNumber];
                returnArray = new double?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    DateTime? value = values[row];
                    // ToOADate turns a date into days since 30 December 1899, so noon on 31
                    // December 1899 gives 1.5.
                    if (value.HasValue)
                        returnArray[row] = value.Value.ToOADate();
                }
                return returnArray;
            }
            return new double?[rowCount];
        }

        /// <summary>
        /// Returns percentage values as fractions of one. Text and number cells are parsed or read
        /// as in GetNumberColumn and then divided by 100, so 45% and 45 both give 0.45. Date
        /// columns become OLE Automation day numbers and are not divided.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal double?[] GetNumberColumnPercent(int columnNumber)
        {
            double?[] returnArray;
            if (ColumnKinds[columnNumber] == 1)
            {
                string[] values = TextColumns[columnNumber];
                returnArray = new double?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    string value = values[row];
                    if (value == null)
                        continue;
                    double number;
                    // The default styles do not accept a percent sign, so text such as 45% fails
                    // here and is parsed from its digits below.
                    bool success = double.TryParse(value, out number);
                    if (!success)
                    {
                        // keep only the digits, and a sign or decimal separator before a digit, and
                        // try again
                        string signs = NumberFormatInfo.CurrentInfo.NegativeSign + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                        StringBuilder digits = new StringBuilder(value.Length);
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (char.IsDigit(value, i) || (signs.IndexOf(value[i]) >= 0 && i + 1 < value.Length && char.IsDigit(value, i + 1)))
                                digits.Append(value[i]);
                        }
                        value = digits.ToString();
                        success = double.TryParse(value, out number);
                    }
                    if (success)
                        returnArray[row] = number / 100d;
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 2)
            {
                bool success = NumberColumns.TryGetValue(columnNumber, out returnArray);
                if (!success)
                    return new double?[rowCount];
                // A copy is divided, so the stored numbers stay as they are.
                returnArray = (double?[])returnArray.Clone();
                for (int row = 0; row < returnArray.Length; row++)
                {
                    double? value = returnArray[row];
                    returnArray[row] = value.HasValue ? value.Value / 100d : (double?)null;
                }
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 3)
            {
                DateTime?[] values = DateColumns[columnNumber];
                returnArray = new double?[values.Length];
                for (int row = 0; row < values.Length; row++)
                {
                    DateTime? value = values[row];
                    if (value.HasValue)
                        returnArray[row] = value.Value.ToOADate();
                }
                return returnArray;
            }
            return new double?[rowCount];
        }

        /// <summary>
        /// Puts a text array in place of a column and returns whether it did so. It returns false
        /// and changes nothing for a column number outside 0 to columnCount - 1 or for an array
        /// whose length is not exactly rowCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetTextColumn(int columnNumber, string[] columnData, string columnHeading)
        {
            if (columnNumber < 0 || columnNumber >= columnCount)
                return false;
            if (columnData.Length != rowCount)
                return false;

            // A text column just gets the new array, and its heading is kept even when
            // columnHeading is given, because the heading is changed only on the kind change path
            // below.
            if (ColumnKinds[columnNumber] == 1)
            {
                TextColumns[columnNumber] = columnData;
                return true;
            }

            // On a kind change, the array is added to TextColumns before the old kind's array is
            // removed; an untyped column has nothing to remove. A null columnHeading keeps the
            // current heading.
            TextColumns.Add(columnNumber, columnData);
            if (ColumnKinds[columnNumber] == 2)
                NumberColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 3)
                DateColumns.Remove(columnNumber);
            ColumnKinds[columnNumber] = 1;
            if (columnHeading != null)
                ColumnNames[columnNumber] = columnHeading;
            return true;
        }

        /// <summary>
        /// Date counterpart of SetTextColumn, with the same checks. A wrong number or length
        /// returns false, a date column only has its array swapped, and on a kind change the old
        /// array is removed and the heading is replaced when one is given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetDateColumn(int columnNumber, DateTime?[] columnData, string columnHeading)
        {
            if (columnNumber < 0 || columnNumber >= columnCount)
                return false;
            if (columnData.Length != rowCount)
                return false;

            if (ColumnKinds[columnNumber] == 3)
            {
                DateColumns[columnNumber] = columnData;
                return true;
            }

            DateColumns.Add(columnNumber, columnData);
            if (ColumnKinds[columnNumber] == 2)
                NumberColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 1)
                TextColumns.Remove(columnNumber);
            ColumnKinds[columnNumber] = 3;
            if (columnHeading != null)
                ColumnNames[columnNumber] = columnHeading;
            return true;
        }

        /// <summary>
        /// Number counterpart of SetTextColumn, with the same checks and the same rule that the
        /// heading changes only together with the kind.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetNumberColumn(int columnNumber, double?[] columnData, string columnHeading)
        {
            if (columnNumber < 0 || columnNumber >= columnCount)
                return false;
            if (columnData.Length != rowCount)
                return false;

            if (ColumnKinds[columnNumber] == 2)
            {
                NumberColumns[columnNumber] = columnData;
                return true;
            }

            NumberColumns.Add(columnNumber, columnData);
            if (ColumnKinds[columnNumber] == 1)
                TextColumns.Remove(columnNumber);
            else if (ColumnKinds[columnNumber] == 3)
                DateColumns.Remove(columnNumber);
            ColumnKinds[columnNumber] = 2;
            if (columnHeading != null)
                ColumnNames[columnNumber] = columnHeading;
            return true;
        }

        /// <summary>
        /// Returns the column as text whatever its kind. A text column returns its own array with
        /// nulls kept, while numbers and dates become strings in a new array with their nulls
        /// turned into empty strings. An untyped column gives rowCount nulls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string[] GetTextColumn(int columnNumber)
        {
            string[] returnArray;
            if (ColumnKinds[columnNumber] == 1)
            {
                bool success = TextColumns.TryGetValue(columnNumber, out returnArray);
                if (!success)
                    return new string[rowCount];
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 2)
            {
                double?[] doubleColumn = NumberColumns[columnNumber];
                // ToString on each number uses the current culture, so 0.5 may come out as 0,5.
                // The array is new, so changes to it do not reach the table.
                returnArray = Array.ConvertAll(doubleColumn, element => !element.HasValue ? string.Empty : element.ToString());
                return returnArray;
            }
            if (ColumnKinds[columnNumber] == 3)
            {
                DateTime?[] dateColumn = DateColumns[columnNumber];
                // Dates come out in the current culture's general pattern, short date plus long
                // time, so the time of day is included.
                returnArray = Array.ConvertAll(dateColumn, element => !element.HasValue ? string.Empty : element.ToString());
                return returnArray;
            }
            return new string[rowCount];
        }

        /// <summary>
        /// Lengthens every column by count empty cells after the rows already held and returns
        /// the index of the first new row.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int AddEmptyRows(int count)
        {
            int firstRow = rowCount;
            rowCount += count;
            // The keys are copied to a list first, because the loop writes arrays back into the
            // same dictionary whose keys it walks over.
            foreach (int column in TextColumns.Keys.ToList())
            {
                string[] values = TextColumns[column];
                // Array.Resize makes a new, longer array with nulls at the end, so it has to be
                // stored back. A column shorter than the old rowCount is lengthened too, and
                // untyped columns have no array and stay as they are. With 10 rows and count 3,
                // every array gets 13 cells and 10 is returned.
                Array.Resize(ref values, rowCount);
                TextColumns[column] = values;
            }
            foreach (int column in NumberColumns.Keys.ToList())
            {
                double?[] values = NumberColumns[column];
                Array.Resize(ref values, rowCount);
                NumberColumns[column] = values;
            }
            foreach (int column in DateColumns.Keys.ToList())
            {
                DateTime?[] values = DateColumns[column];
                Array.Resize(ref values, rowCount);
                DateColumns[column] = values;
            }
            return firstRow;
        }

        /// appends records written as bracketed, comma separated lines; the first one holds the column names
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AppendRecords(List<string> records)
        {
            // A null or empty list changes nothing.
            if (records != null && records.Count > 0)
            {
                var headers = new List<String>();
                // One row is reserved for each record after the first, before any record is read,
                // and rowIndex points at the first of those rows. Columns created below therefore
                // get rowCount cells, covering the old and the new rows alike. A record without
                // the markers fills no row, so the last reserved rows stay empty.
                int rowIndex = AddEmptyRows(records.Count - 1);
                foreach (var record in records)
                {
                    // A record counts only if it starts and ends with the two resource markers,
                    // and the first such record is taken as the headings.
                    if (record.StartsWith(ResourceStrings.StringTable.eHJNYN113(25226)) && record.EndsWith(ResourceStrings.StringTable.eHJNYN113(25232)))
                    {
                        if (headers.Count == 0) // header == column names
                        {
                            // The inner text drops one character at each end and is split at every
                            // comma, so an item cannot contain a comma.
                            String inner = record.Substring(1, record.Length - 2);
                            foreach (var item in inner.Split(','))
                            {
                                // An item wrapped in the item markers loses its first and last
                                // character; any other item is taken as it is.
                                if (item.StartsWith(ResourceStrings.StringTable.eHJNYN113(25238)) && item.EndsWith(ResourceStrings.StringTable.eHJNYN113(25244)))
                                    headers.Add(item.Substring(1, item.Length - 2));
                                else
                                    headers.Add(item);
                            }
                        }
                        else // data records
                        {
                            // Items are placed by position: the nth item of a record, counting
                            // from 0, goes to column n.
                            int column = 0;
                            String inner = record.Substring(1, record.Length - 2);
                            foreach (var item in inner.Split(','))
                            {
                                if (item.StartsWith(ResourceStrings.StringTable.eHJNYN113(25250)) && item.EndsWith(ResourceStrings.StringTable.eHJNYN113(25256)))
                                {
                                    // Columns that do not exist yet are created as long as the
                                    // table, empty in the rows held before. A quoted item creates
                                    // a text column and an unquoted one a number column.
                                    if (column >= columnCount)
                                    {
                                        var t_col = new string[rowCount];
                                        // Headings beyond the header record's items fall back to
                                        // the resource prefix followed by the column letter, so
                                        // column 3 is named with D.
                                        if (headers.Count > column)
                                            addColumn(t_col, headers[column]);
                                        else
                                            addColumn(t_col, ResourceStrings.StringTable.eHJNYN113(25262) + ToColumnName(column));
                                    }
                                    // A quoted item is written only into a text column, and it is
                                    // stored as split, markers included. In a number or date
                                    // column it is not stored, and the cell stays null.
                                    if (ColumnKinds[column] == 1)
                                        TextColumns[column][rowIndex] = item;
                                }
                                else
                                {
                                    if (column >= columnCount)
                                    {
                                        var t_col = new double?[rowCount];
                                        if (headers.Count > column)
                                            addColumn(t_col, headers[column]);
                                        else
                                            addColumn(t_col, ResourceStrings.StringTable.eHJNYN113(25274) + ToColumnName(column));
                                    }

                                    // Unparsable numbers and dates stay null. An unquoted value in
                                    // a text column is stored as text.
                                    if (ColumnKinds[column] == 2)
                                    {
                                        double value;
                                        // Numbers are read by the current culture with the default
                                        // styles; a failed parse leaves the cell null.
                                        bool success = double.TryParse(item, out value);
                                        if (success)
                                            NumberColumns[column][rowIndex] = value;
                                    }
                                    else if (ColumnKinds[column] == 3)
                                    {
                                        // Date cells go through ToNullableDate, so text that does
                                        // not parse by the current culture gives null.
                                        DateColumns[column][rowIndex] = ToNullableDate(item);
                                    }
                                    else
                                    {
                                        TextColumns[column][rowIndex] = item;
                                    }
                                }

                                column++;
                            }

                            // rowIndex advances only for data records that passed the marker
                            // check.
                            rowIndex++;
                        }
                    }
                }
            }
        }

        /// splits csv lines into columns; returns one list of cells per column
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<List<String>> ParseCsvLines(List<String> csv, object delimiter)
        {
            // Splits lines into cells and collects them column by column, so the result holds one
            // list per column, and entry i of each list is the cell of record i. A line that opens
            // a quoted cell without closing it takes up the following lines until the closing
            // quote.
            var returnValue = new List<List<String>>();
            char quote = '"';
            // quoteText is the resource string used to collapse doubled quotes inside a quoted
            // cell, while the quote test itself uses the double quote character.
            String quoteText = ResourceStrings.StringTable.eHJNYN113(25286);
            // The delimiter is cast to string and may be longer than one character.
            var delimiterChars = ((string)delimiter).ToCharArray();
            int delimiterLength = delimiterChars.Length;
            try
            {
                int columnsCreated = 0;
                int lineIndex = 0;
                bool afterFirstLine = false;

                // An empty list returns no columns, and a null line is read as an empty one.
                if (lineIndex >= csv.Count) // if there are no rows
                    return returnValue;

                String line = csv[lineIndex];
                if (line == null)
                    line = string.Empty;
                var line_chars = line.ToCharArray();
                int line_length = line_chars.Length;

                int cellStart = 0;
                int columnIndex = 0;
                // outsideQuotes carries over from one line to the next and is reset only when a
                // quoted cell is closed and stored.
                bool outsideQuotes = true;

                while (lineIndex < csv.Count)
                {
                    for (int cur_char = 0; cur_char < line_length; cur_char++)
                    {
                        // Each quote character flips the state, so a doubled quote inside a quoted
                        // cell flips it twice and leaves it as it was.
                        if (line_chars[cur_char] == quote)
                            outsideQuotes = !outsideQuotes;

                        // check the next n (length of delimiter) characters
                        int is_delimiter = 0;
                        // The delimiter is matched one character at a time from the current
                        // position, and only outside quotes. With delimiter ;; the text a;;b
                        // matches at index 1, which cuts the cell a and moves on to b.
                        while (outsideQuotes
                            && is_delimiter < delimiterLength
                            && cur_char + is_delimiter < line_length
                            && line_chars[cur_char + is_delimiter] == delimiterChars[is_delimiter])
                        {
                            is_delimiter++;

                            if (is_delimiter == delimiterLength)
                            {
                                // A column first seen on a later line is padded with a null for
                                // each record before it, as many as the first column holds
                                // besides this record's cell.
                                while (columnIndex >= columnsCreated) // create new column(s)
                                {
                                    returnValue.Add(new List<string>());
                                    columnsCreated++;
                                    if (afterFirstLine)
                                    {
                                        // With lines a,b and c,d,e, the third column first appears
                                        // on the second line, when column 0 already holds two
                                        // cells. One null is added before e, so the column reads
                                        // null, e.
                                        for (int temp_i = 0; temp_i < returnValue[0].Count - 1; temp_i++)
                                            returnValue[columnIndex].Add(null);
                                    }
                                }

                                // cur_char > cellStart means the cell has text. A cell that starts
                                // and ends with a quote character is stored without them, with
                                // each doubled quoteText collapsed to one.
                                if (cur_char > cellStart)
                                {
                                    if (line_chars[cellStart] == quote && line_chars[cur_char - 1] == quote)
                                    {
                                        String cell = new string(line_chars, cellStart + 1, cur_char - cellStart - 2).Replace(string.Concat(quoteText, quoteText), quoteText);
                                        returnValue[columnIndex].Add(cell);
                                        outsideQuotes = true;
                                    }
                                    else
                                    {
                                        returnValue[columnIndex].Add(new string(line_chars, cellStart, cur_char - cellStart));
                                    }
                                }
                                else
                                {
                                    returnValue[columnIndex].Add(null); // nothing between two delimiters
                                }

                                columnIndex++;
                                // The rest of the delimiter is skipped, and the loop's own
                                // increment then moves past it, so the next cell starts right
                                // after the delimiter.
                                cur_char = cur_char + delimiterLength - 1;
                                cellStart = cur_char + 1;
                            }
                        }

                        // The last cell of a line is handled when the loop reaches the line's last
                        // character. A line that ends in a delimiter leaves cellStart equal to
                        // line_length and adds a null cell.
                        if (cur_char + 1 == line_length) // end of line
                        {
                            while (columnIndex >= columnsCreated) // create new column(s)
                            {
                                returnValue.Add(new List<string>());
                                columnsCreated++;
                                if (afterFirstLine)
                                {
                                    for (int temp_i = 0; temp_i < returnValue[0].Count - 1; temp_i++)
                                        returnValue[columnIndex].Add(null);
                                }
                            }

                            // The cell is stored when it is unquoted, has at most one character,
                            // or is a quoted cell whose closing quote ends the line. A cell that
                            // opens with a quote but does not end with one goes on in the next
                            // line; on the last line there is nothing to join, and the cell is not
                            // stored.
                            if (cellStart + 1 >= line_length || line_chars[cellStart] != quote || (line_chars[cellStart] == quote && line_chars[line_length - 1] == quote))
                            {
                                if (cellStart + 1 > line_length)
                                    returnValue[columnIndex].Add(null);
                                else if (line_chars[cellStart] != quote)
                                    returnValue[columnIndex].Add(new string(line_chars, cellStart, line_length - cellStart));
                                else
                                {
                                    String cell = new string(line_chars, cellStart + 1, line_length - cellStart - 2).Replace(string.Concat(quoteText, quoteText), quoteText);
                                    returnValue[columnIndex].Add(cell);
                                    outsideQuotes = true;
                                }
                            }
                            else if (lineIndex + 1 < csv.Count)
                            {
                                // the quoted cell goes on in the next line, which is taken up here
                                // and not read again as a record of its own
                                String nextLine = csv[++lineIndex];
                                if (nextLine == null)
                                    nextLine = string.Empty;
                                // The next line is joined on with a line break and line_length
                                // grows, so the for loop carries on over the joined text from the
                                // current position instead of ending.
                                line = string.Concat(line, Environment.NewLine, nextLine);
                                line_chars = line.ToCharArray();
                                line_length = line_chars.Length;
                            }
                        }
                    }

                    // The next record starts at column 0 with cellStart 0, and afterFirstLine
                    // turns on padding for columns that first appear from now on.
                    lineIndex++;

                    if (lineIndex < csv.Count)
                    {
                        line = csv[lineIndex];
                        if (line == null)
                            line = string.Empty;
                        // An empty line makes the for loop run zero times, so it adds no cell to
                        // any column.
                        line_chars = line.ToCharArray();
                        line_length = line_chars.Length;
                        cellStart = 0;
                        columnIndex = 0;
                        afterFirstLine = true;
                    }
                }
            }
            catch
            {
            }

            // Exceptions are caught and dropped, so an error returns the columns gathered up to
            // that point.
            return returnValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadRowsLimited(List<List<String>> csv, bool containsPropertyNames, String dateFormat, Dictionary<int, String> columnTypes, String nfSeparator, String nfGroupSeparator)
        {
            NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(nfGroupSeparator))
                numberFormat.NumberGroupSeparator = nfGroupSeparator;
            if (!string.IsNullOrEmpty(nfSeparator))
            {
                numberFormat.NumberDecimalSeparator = nfSeparator;
            }

            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int numDbIndex = 0;
            int fromRowIndex = 0;
            int toRowIndex = csv[0].Count - 1;

            for (int r = 0, loopTo = csv.Count - 1; r <= loopTo; r++)
            {
                int columnType = 0;
                if (columnTypes.ContainsKey(r))
                {
                    if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25292))
                        columnType = 1;
                    else if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25304))
                        columnType = 2;
                    else if (columnTypes[r].StartsWith(ResourceStrings.StringTable.eHJNYN113(25320)))
                        columnType = 3;
                    else if (columnTypes[r] == ResourceStrings.StringTable.eHJNYN113(25334))
                        columnType = -1; // this is to ignore the column during the import
                }

                if (columnType == 0)
                {
                    int firstCellRowIndex = fromRowIndex;
                    int lastCellRowIndex = toRowIndex;
                    if (containsPropertyNames)
                        firstCellRowIndex++;
                    if (lastCellRowIndex > MaxRowsToSeekType)
                        lastCellRowIndex = MaxRowsToSeekType;
                    if (lastCellRowIndex > csv[r].Count)
                        lastCellRowIndex = csv[r].Count - 1;

                    for (int cellRowIndex = firstCellRowIndex; cellRowIndex <= lastCellRowIndex; cellRowIndex++) // cells content type determination
                    {
                        String temp = csv[r].ElementAtOrDefault(cellRowIndex);
                        int thisCellType = 0;
                        if (!string.IsNullOrEmpty(temp))
                        {
                            thisCellType = 1;
                            if (ToNullableDate(temp, dateFormat).HasValue)
                                thisCellType = 3;
                            else if (IsPlainNumber(temp, numberFormat))
                                thisCellType = 2;

                            if (thisCellType != 0)
                            {
                                switch (columnType)
                                {
                                    case 0:
                                        if (thisCellType == 2)
                                            columnType = 2;
                                        else if (thisCellType == 3)
                                            columnType = 3;
                                        else
                                            columnType = 1;
                                        break;
                                    case 2:
                                        if (thisCellType != 2)
                                            columnType = 1;
                                        break;
                                    case 3:
                                        if (thisCellType != 3)
                                            columnType = 1;
                                        break;
                                }
                            }

                            if (columnType == 1)
                                break;
                        }
                    }
                }

                // empty and ignored columns are left out
                if (columnType > 0)
                {
                    ColumnKinds.Add(numDbIndex, columnType);

                    int addIndex = fromRowIndex;
                    if (containsPropertyNames)
                        addIndex++;
                    int arraySize = 1 + toRowIndex - addIndex;

                    if (columnType == 1)
                    {
                        var t_col = new string[arraySize];
                        for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                            t_col[row_index - addIndex] = csv[r][row_index];
                        TextColumns.Add(numDbIndex, t_col);
                        textColumnCount = TextColumns.Count;
                        if (t_col.Length > rowCount)
                            rowCount = t_col.Length;
                    }
                    else if (columnType == 2)
                    {
                        var t_col = new double?[arraySize];
                        for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                        {
                            String temp = csv[r][row_index];
                            t_col[row_index - addIndex] = ToNullableDouble(temp, numberFormat);
                        }
                        NumberColumns.Add(numDbIndex, t_col);
                        numberColumnCount = NumberColumns.Count;
                        if (t_col.Length > rowCount)
                            rowCount = t_col.Length;
                    }
                    else if (columnType == 3)
                    {
                        var t_col = new DateTime?[arraySize];
                        var givenColumnFormat = dateFormat;
                        if (columnTypes.ContainsKey(r) && columnTypes[r].StartsWith(ResourceStrings.StringTable.eHJNYN113(25346)))
                            givenColumnFormat = columnTypes[r].Substring(5); // cutting the prefix
                        for (int row_index = addIndex; row_index <= toRowIndex; row_index++)
                        {
                            String temp = csv[r][row_index];
                            t_col[row_index - addIndex] = ToNullableDate(temp, givenColumnFormat);
                        }
                        DateColumns.Add(numDbIndex, t_col);
                        dateColumnCount = DateColumns.Count;
                        if (t_col.Length > rowCount)
                            rowCount = t_col.Length;
                    }

                    string heading = csv[r][0];
                    if (containsPropertyNames && !string.IsNullOrEmpty(heading))
                    {
                        ColumnNames.Add(numDbIndex, heading.Trim());
                    }
                    else
                    {
                        ColumnNames.Add(numDbIndex, ResourceStrings.StringTable.eHJNYN113(25360) + ToColumnName(r));
                    }

                    columnCount = ColumnNames.Count;
                    numDbIndex++;
                }
            }
        }

        /// appends comma separated lines; the first one holds the column names
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AppendLines(List<string> csv)
        {
            // Works like AppendRecords for plain lines without record markers: the first line
            // gives the headings, and each further line fills one of the rows reserved at the end
            // of the table. A null or empty list changes nothing.
            if (csv != null && csv.Count > 0)
            {
                var headers = new List<String>();
                // Rows for every line after the first are reserved up front, so columns created
                // below come out as long as the table.
                int rowIndex = AddEmptyRows(csv.Count - 1);
                foreach (var line in csv)
                {
                    if (headers.Count == 0) // header == column names
                    {
                        // Split cuts at every comma, including one between quote markers, so an
                        // item is the text between two commas.
                        foreach (var item in line.Split(','))
                        {
                            if (item.StartsWith(ResourceStrings.StringTable.eHJNYN113(25372)) && item.EndsWith(ResourceStrings.StringTable.eHJNYN113(25378)))
                                headers.Add(item.Substring(1, item.Length - 2));
                            else
                                headers.Add(item);
                        }
                    }
                    else // data records
                    {
                        int column = 0;
                        foreach (var item in line.Split(','))
                        {
                            if (item.StartsWith(ResourceStrings.StringTable.eHJNYN113(25384)) && item.EndsWith(ResourceStrings.StringTable.eHJNYN113(25390)))
                            {
                                if (column >= columnCount)
                                {
                                    // New columns are as long as the table, empty in the rows held
                                    // before.
                                    var t_col = new string[rowCount];
                                    if (headers.Count > column)
                                        addColumn(t_col, headers[column]);
                                    else
                                        addColumn(t_col, ResourceStrings.StringTable.eHJNYN113(25396) + ToColumnName(column));
                                }
                                // A quoted item is written, markers included, only into a text
                                // column; in any other column it is not stored.
                                if (ColumnKinds[column] == 1)
                                    TextColumns[column][rowIndex] = item;
                            }
                            else
                            {
                                if (column >= columnCount)
                                {
                                    var t_col = new double?[rowCount];
                                    if (headers.Count > column)
                                        addColumn(t_col, headers[column]);
                                    else
                                        addColumn(t_col, ResourceStrings.StringTable.eHJNYN113(25408) + ToColumnName(column));
                                }

                                // An unquoted item is parsed as a number by the current culture in
                                // a number column and read through ToNullableDate in a date
                                // column, and a failed parse leaves null; in a text column it is
                                // stored as it is.
                                if (ColumnKinds[column] == 2)
                                {
                                    double value;
                                    bool success = double.TryParse(item, out value);
                                    if (success)
                                        NumberColumns[column][rowIndex] = value;
                                }
                                else if (ColumnKinds[column] == 3)
                                {
                                    DateColumns[column][rowIndex] = ToNullableDate(item);
                                }
                                else
                                {
                                    TextColumns[column][rowIndex] = item;
                                }
                            }

                            column++;
                        }

                        // Each line after the first fills the next row, so rows line up with
                        // lines.
                        rowIndex++;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ScanLines(List<string> lines)
        {
            foreach (var line in lines)
            { }
        }

        /// reads a csv file and splits it into columns; returns one list of cells per column
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<List<String>> ParseCsvFile(object path, object delimiter, object dateFormat, bool firstFlag, bool secondFlag)
        {
            // Reads a file line by line and splits it into columns as ParseCsvLines does, with the
            // same rules for quoting, delimiters and null cells. Padding for a column that first
            // appears late uses lineIndex, the number of records read before the current one.
            var returnValue = new List<List<String>>();
            char quote = '"';
            String quoteText = ResourceStrings.StringTable.eHJNYN113(25420);
            var delimiterChars = ((string)delimiter).ToCharArray();
            int delimiterLength = delimiterChars.Length;
            try
            {
                int columnsCreated = 0;
                // StreamReader given only a path reads UTF-8 unless the file starts with a byte
                // order mark for another encoding, and the using block closes it, including on the
                // early return.
                using (var reader = new System.IO.StreamReader((string)path))
                {
                    int lineIndex = 0;
                    bool afterFirstLine = false;
                    String line = reader.ReadLine();

                    // An empty file, or a file whose first line is empty, gives no columns, even
                    // when later lines hold data.
                    if (string.IsNullOrEmpty(line))
                        return returnValue; // empty file => empty returned list

                    var line_chars = line.ToCharArray();
                    int line_length = line_chars.Length;

                    int cellStart = 0;
                    int columnIndex = 0;
                    bool outsideQuotes = true;
                    bool finished = false;

                    while (!finished)
                    {
                        for (int cur_char = 0; cur_char < line_length; cur_char++)
                        {
                            if (line_chars[cur_char] == quote)
                                outsideQuotes = !outsideQuotes;

                            // check the next n (length of delimiter) characters
                            int is_delimiter = 0;
                            while (outsideQuotes && is_delimiter < delimiterLength && cur_char + is_delimiter < line_length && line_chars[cur_char + is_delimiter] == delimiterChars[is_delimiter])
                            {
                                is_delimiter++;
                                if (is_delimiter == delimiterLength)
                                {
                                    while (columnIndex >= columnsCreated) // create new column(s)
                                    {
                                        returnValue.Add(new List<string>());
                                        columnsCreated++;
                                        if (afterFirstLine)
                                        {
                                            // With lines a,b and c,d,e, lineIndex is 1 when the
                                            // third column appears, so one null goes before e.
                                            for (int temp_i = 0; temp_i < lineIndex; temp_i++)
                                                returnValue[columnIndex].Add(null);
                                        }
                                    }

                                    if (cur_char > cellStart)
                                    {
                                        if (line_chars[cellStart] == quote && line_chars[cur_char - 1] == quote)
                                        {
                                            String cell = new string(line_chars, cellStart + 1, cur_char - cellStart - 2).Replace(string.Concat(quoteText, quoteText), quoteText);
                                            returnValue[columnIndex].Add(cell);
                                            outsideQuotes = true;
                                        }
                                        else
                                        {
                                            returnValue[columnIndex].Add(new string(line_chars, cellStart, cur_char - cellStart));
                                        }
                                    }
                                    else
                                    {
                                        returnValue[columnIndex].Add(null); // nothing between two delimiters
                                    }

                                    columnIndex++;
                                    cur_char = cur_char + delimiterLength - 1;
                                    cellStart = cur_char + 1;
                                }
                            }

                            if (cur_char + 1 == line_length) // end of line
                            {
                                while (columnIndex >= columnsCreated) // create new column(s)
                                {
                                    returnValue.Add(new List<string>());
                                    columnsCreated++;
                                    if (afterFirstLine)
                                    {
                                        for (int temp_i = 0; temp_i < lineIndex; temp_i++)
                                            returnValue[columnIndex].Add(null);
                                    }
                                }

                                if (cellStart + 1 >= line_length || line_chars[cellStart] != quote || (line_chars[cellStart] == quote && line_chars[line_length - 1] == quote))
                                {
                                    if (cellStart + 1 > line_length)
                                        returnValue[columnIndex].Add(null);
                                    else if (line_chars[cellStart] != quote)
                                        returnValue[columnIndex].Add(new string(line_chars, cellStart, line_length - cellStart));
                                    else
                                    {
                                        String cell = new string(line_chars, cellStart + 1, line_length - cellStart - 2).Replace(string.Concat(quoteText, quoteText), quoteText);
                                        returnValue[columnIndex].Add(cell);
                                        outsideQuotes = true;
                                    }
                                }
                                else
                                {
                                    // the quoted cell goes on in the next line
                                    // A file that ends inside the quoted cell ends the line, and
                                    // that cell is dropped.
                                    var nextLine = reader.ReadLine();
                                    if (nextLine == null)
                                        break;

                                    line = string.Concat(line, Environment.NewLine, nextLine);
                                    line_chars = line.ToCharArray();
                                    line_length = line_chars.Length;
                                }
                            }
                        }

                        // Peek tells whether more text follows. Lines already joined into a quoted
                        // cell were read above and are not read again here.
                        if (reader.Peek() >= 0)
                        {
                            line = reader.ReadLine();
                            if (line == null)
                                line = string.Empty;
                            line_chars = line.ToCharArray();
                            line_length = line_chars.Length;
                            cellStart = 0;
                            columnIndex = 0;
                            // lineIndex counts records, not lines of the file, because lines
                            // joined into a quoted cell do not advance it.
                            lineIndex++;
                            afterFirstLine = true;
                        }
                        else
                            finished = true;
                    }
                }
            }
            catch
            {
            }

            // Errors are caught above and return whatever was gathered until then. A file that
            // does not exist throws when the reader opens, so it gives an empty list.
            return returnValue;
        }

        /// Converts column letters to a zero based index, eg. 'A' => 0
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ColumnLetterToIndex(object letters)
        {
            // AB gives 28 - 1 = 27. Four or more letters, and an empty string, both give -1.
            return ParseColumnLetters(letters) - 1;
        }

        /// Converts column letters to a one based number, eg. 'A' => 1, 'AA' => 27; more than three letters give 0
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseColumnLetters(object letters)
        {
            // letters must be a string, or the cast throws InvalidCastException.
            int result = 0;
            string upperLetters = ((string)letters).ToUpper();
            // The length limit is checked on the text as given, so AAAA gives 0.
            if (((string)letters).Length > 3)
                return 0;

            for (int i = upperLetters.Length - 1; i >= 0; i--)
            {
                char letter = upperLetters[i];
                // Each upper case letter counts as its code minus 64, so A is 1 and Z is 26; any
                // other character gives a value outside that range.
                int value = letter - 64;
                // Letters are read from right to left with growing powers of 26, so AB is 2 + 1 *
                // 26 = 28 and ZZ is 26 + 26 * 26 = 702.
                result += value * (int)Math.Pow(26d, upperLetters.Length - (i + 1));
            }

            return result;
        }

        /// <summary>
        /// Converts a zero based column index to the column name, eg. Index = 0 => 'A', Index = 25 => 'Z'
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ToColumnName(int index)
        {
            // Index 0 gives A, 25 gives Z and 26 gives AA.
            return ToColumnLetters(index + 1);
        }

        /// <summary>
        /// Converts a one based column number to the column name as the spreadsheet uses it (eg. A, B, Z, AA..)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ToColumnLetters(int number)
        {
            // Zero or a negative number gives an empty string, because the loop does not run.
            string letters = "";
            decimal remaining = number;
            while (remaining > 0)
            {
                // Subtracting one before taking the remainder makes the digits run from 1 to 26
                // with no zero digit. For 28, (28 - 1) % 26 is 1, the letter B, and the number
                // left is (28 - 2) / 26 = 1, which gives A, so the result is AB.
                decimal remainder = (remaining - 1) % 26;
                char letter = (char)(remainder + 65);
                letters = letter + letters;
                // For 26 the remainder is 25, the letter Z, and (26 - 26) / 26 is 0, which ends
                // the loop with Z alone.
                remaining = (remaining - (remainder + 1)) / 26;
            }

            return letters;
        }
    }
}
