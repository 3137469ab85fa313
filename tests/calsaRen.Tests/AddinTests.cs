using System;
using System.Reflection;
using calsaRen;
using ResourceStrings;
using Xunit;
using AddIn = calsaRen.calsaRen;

namespace calsaRen.Tests
{
    public class AddinTests
    {
        [Fact]
        public void LoadingBuildsTheRibbonMarkupFromItsParts()
        {
            var addin = new AddIn();
            // AddinName is private and static, so it is read by reflection; renaming the field
            // breaks this test.
            var addinName = (string)typeof(AddIn).GetField("AddinName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var nl = Environment.NewLine;

            // The full markup wraps the large markup between two table strings, each piece ending
            // in a newline.
            Assert.Equal(StringTable.Get(24780) + nl + AddIn.ribbonXmlLarge + StringTable.Get(24870) + nl, AddIn.ribbonXml);
            // Same, not Equal: the setup markup must be the very same string instance.
            Assert.Same(AddIn.ribbonXml, AddIn.ribbonXmlSetup);
            Assert.Equal(StringTable.Get(24190) + "calsaRen" + StringTable.Get(24458) + nl + addinName + StringTable.Get(24466) + nl, AddIn.ribbonXmlLarge);
            Assert.Equal(StringTable.Get(24484) + "calsaRen" + StringTable.Get(24754) + nl + addinName + StringTable.Get(24762) + nl, AddIn.ribbonXmlMedium);
            // The add-in name must begin with two table lines, each followed by a newline.
            Assert.StartsWith(StringTable.Get(22548) + nl + StringTable.Get(22760) + nl, addinName);
        }

        [Fact]
        public void SheetColumnsAreCollectedPerSheetInOrder()
        {
            var addin = new AddIn();
            addin.AddSheetTextColumn("Sheet1", "name", new[] { "a", "b" });
            addin.AddSheetNumericColumn("Sheet1", "count", new double?[] { 1, null });
            addin.AddSheetDateColumn("Sheet1", "day", new DateTime?[] { new DateTime(2026, 1, 2), null });
            addin.AddSheetTextColumn("Sheet2", "other", new[] { "x" });

            // Columns are grouped by sheet name, so two sheets give two tables.
            Assert.Equal(2, addin.SheetColumns.Count);
            var table = addin.SheetColumns["Sheet1"];
            Assert.Equal(new[] { "name", "count", "day" }, new[] { table.ColumnNames[0], table.ColumnNames[1], table.ColumnNames[2] });
            // Kinds 1, 2 and 3 mean text, number and date, in the order the columns were added.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { table.ColumnKinds[0], table.ColumnKinds[1], table.ColumnKinds[2] });
            Assert.Equal(new[] { "a", "b" }, table.TextColumns[0]);
            Assert.Equal(1d, table.NumberColumns[1][0]);
            Assert.Equal(new DateTime(2026, 1, 2), table.DateColumns[2][0]);
            // The row count is that of the longest column, here two.
            Assert.Equal(2, table.GetMaxRowCount());
            Assert.Equal("other", addin.SheetColumns["Sheet2"].ColumnNames[0]);
            Assert.Single(addin.SheetColumns["Sheet2"].ColumnNames);
        }
    }
}
