using System;
using System.Collections.Generic;
using calsaRen;
using ResourceStrings;
using AddIn = calsaRen.calsaRen;

namespace Host
{
    /// <summary>
    /// Stand-in for Excel: loads the add-in, calls its worksheet function as a cell would and
    /// fills one sheet's columns, printing what comes back.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var addin = new AddIn();
            Console.WriteLine("Ribbon markup:");
            Console.WriteLine(AddIn.ribbonXml);

            // The first argument, when given, replaces the loopback address assigned to Separator,
            // so the demo can point at another service.
            AddIn.Separator = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
            var alternate = addin.GetAlternateTable();
            addin._variables[StringTable.Get(5232)] = "demo";
            addin._variables[StringTable.Get(5308)] = "site.test/page";
            addin._variables[StringTable.Get(5362)] = "0";
            addin._variables[StringTable.Get(5376)] = "0";
            // The field list joins the codes of the first two alternate-table entries with a
            // comma, giving the result those two columns in that order.
            addin._variables[StringTable.Get(5390)] = alternate[0].Code + "," + alternate[1].Code;
            Console.WriteLine("RunFunctionAnchorText:");
            // Wrapping the worksheet result in a ColumnTable lets Print show it the same way as a
            // sheet.
            Print(new ColumnTable(addin.RunFunctionAnchorText("")));

            addin.AddSheetTextColumn("Sheet1", "name", new[] { "alpha", "beta" });
            addin.AddSheetNumericColumn("Sheet1", "count", new double?[] { 3, 5.5 });
            // A null date stays an empty cell; the row count is then taken from the longest
            // column.
            addin.AddSheetDateColumn("Sheet1", "day", new DateTime?[] { new DateTime(2026, 12, 1), null });
            Console.WriteLine("Sheet1:");
            Print(addin.SheetColumns["Sheet1"]);
            return 0;
        }

        private static void Print(ColumnTable table)
        {
            var titles = new List<string>();
            for (var column = 0; column < table.ColumnNames.Count; column++)
                titles.Add(table.ColumnNames[column]);
            Console.WriteLine(string.Join("\t", titles));
            for (var row = 0; row < table.GetMaxRowCount(); row++)
            {
                var cells = new List<string>();
                for (var column = 0; column < table.ColumnNames.Count; column++)
                {
                    // Kinds 1, 2 and 3 pick the text, number and date lists; a column of any other
                    // kind adds no cell, shifting later cells left in that row.
                    if (table.ColumnKinds[column] == 1)
                        cells.Add(table.TextColumns[column][row]);
                    else if (table.ColumnKinds[column] == 2)
                        cells.Add(Convert.ToString(table.NumberColumns[column][row]));
                    else if (table.ColumnKinds[column] == 3)
                        cells.Add(Convert.ToString(table.DateColumns[column][row]));
                }
                Console.WriteLine(string.Join("\t", cells));
            }
        }
    }
}
