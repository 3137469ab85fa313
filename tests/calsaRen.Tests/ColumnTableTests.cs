using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using calsaRen;
using Xunit;

namespace calsaRen.Tests
{
    public class ColumnTableTests
    {
        private static string WriteFile(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void CsvFileEndingInsideAQuotedCellIsReadToItsEnd()
        {
            // The file ends inside an open quote; parsing must stop at end of file, and the 5 s
            // wait turns a hang into a failure.
            var path = WriteFile("a,b\nc,\"d");

            var parse = Task.Run(() => ColumnTable.ParseCsvFile(path, ",", "", false, false));

            Assert.True(parse.Wait(5000));
            Assert.Equal(new[] { "a", "c" }, parse.Result[0]);
            File.Delete(path);
        }

        [Fact]
        public void QuotedCellOverTwoLinesIsOneRecord()
        {
            // An open quote across a line break joins the lines with Environment.NewLine into one
            // cell; "d,e" is the second record.
            var columns = ColumnTable.ParseCsvLines(new List<string> { "a,\"b", "c\"", "d,e" }, ",");

            Assert.Equal(new[] { "a", "d" }, columns[0]);
            Assert.Equal(new[] { "b" + Environment.NewLine + "c", "e" }, columns[1]);
        }

        [Fact]
        public void ColumnFirstSeenOnALaterLineIsPaddedForEveryLineBefore()
        {
            var lines = new List<string> { "a,b", "c,d", "e,f,g,h" };
            var path = WriteFile(string.Join("\n", lines));

            foreach (var columns in new[] { ColumnTable.ParseCsvLines(lines, ","), ColumnTable.ParseCsvFile(path, ",", "", false, false) })
            {
                // Columns first seen on the third line are padded with null for the earlier lines,
                // by both the line and the file parser.
                Assert.Equal(new[] { null, null, "g" }, columns[2]);
                Assert.Equal(new[] { null, null, "h" }, columns[3]);
            }
            File.Delete(path);
        }

        [Fact]
        public void PercentGetterLeavesTheStoredNumbersAsTheyWere()
        {
            var table = new ColumnTable();
            table.addColumn(new double?[] { 50, null }, "n");

            // This first call must leave the stored numbers alone, so the second call still gives
            // 50 / 100 = 0.5 and null stays null.
            table.GetNumberColumnPercent(0);

            Assert.Equal(new double?[] { 0.5, null }, table.GetNumberColumnPercent(0));
            Assert.Equal(new double?[] { 50, null }, table.NumberColumns[0]);
        }

        [Fact]
        public void TextWithAUnitKeepsItsSignAndDecimals()
        {
            var table = new ColumnTable();
            table.addColumn(new[] { "-1.5 kg", "approx. 2 kg" }, "t");

            // The unit text is dropped but sign and decimals are kept; the percent form divides by
            // 100, so -1.5 gives -0.015.
            Assert.Equal(new double?[] { -1.5, 2 }, table.GetNumberColumn(0));
            Assert.Equal(new double?[] { -0.015, 0.02 }, table.GetNumberColumnPercent(0));
        }

        [Fact]
        public void EmptyCellAfterADateStaysEmpty()
        {
            var table = new ColumnTable();
            table.addColumn(new[] { "2026-01-02", null }, "d");

            // A null after a parsed date stays null rather than repeating the earlier date.
            Assert.Equal(new DateTime?[] { new DateTime(2026, 1, 2), null }, table.GetDateColumnWithFormat(0, "yyyy-MM-dd"));
        }

        [Fact]
        public void ZeroAndFractionsBelowOneAreNumbers()
        {
            var table = new ColumnTable();
            var csv = new List<List<string>> { new List<string> { "n", "0", "0.5", "2" } };

            // LoadRowsLimited is private, so it is called by reflection; the first cell, "n", is
            // the column name and the rest are values.
            typeof(ColumnTable).GetMethod("LoadRowsLimited", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(table, new object[] { csv, true, "yyyy-MM-dd", new Dictionary<int, string>(), ".", "," });

            // Zero and 0.5 must not turn the column into text; kind 2 is numbers.
            Assert.Equal(2, table.ColumnKinds[0]);
            Assert.Equal(new double?[] { 0, 0.5, 2 }, table.NumberColumns[0]);
        }

        [Fact]
        public void AppendedLinesFollowTheRowsAlreadyHeld()
        {
            var table = new ColumnTable();
            table.addColumn(new DateTime?[] { new DateTime(2026, 1, 1) }, "day");
            table.addColumn(new[] { "a" }, "name");

            // The header of the appended lines is matched to the held columns by name, and the
            // data row goes after the row already held.
            table.AppendLines(new List<string> { "day,name", "2026-01-02,b" });

            Assert.Equal(2, table.GetMaxRowCount());
            Assert.Equal(new DateTime?[] { new DateTime(2026, 1, 1), new DateTime(2026, 1, 2) }, table.DateColumns[0]);
            Assert.Equal(new[] { "a", "b" }, table.TextColumns[1]);
        }
    }
}
