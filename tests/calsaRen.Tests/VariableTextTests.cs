using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using calsaRen;
using ResourceStrings;
using Xunit;
using AddIn = calsaRen.calsaRen;

namespace calsaRen.Tests
{
    /// <summary>
    /// The texts, JSON fragments and dates that the add-in builds from its variables.
    /// </summary>
    public class VariableTextTests
    {
        private readonly AddIn addin = new AddIn();

        private object Call(string name, Type[] types, params object[] args)
        {
            // The overload is chosen by its parameter types, so a changed signature makes this
            // lookup fail.
            return typeof(AddIn).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, types, null).Invoke(addin, args);
        }

        private string Row(string name, string key)
        {
            var rows = (List<StringBuilder>)Call(name, new[] { typeof(List<StringBuilder>), typeof(string) }, new List<StringBuilder>(), key);
            return Assert.Single(rows).ToString();
        }

        [Fact]
        public void NumbersAreWrittenWithAPointUnderAnyCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma; the output must still use a point, so
            // "1,5" becomes 1.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                addin._variables["n"] = "1,5";
                addin._variables["list"] = new List<string> { "2,25" };

                Assert.Equal(StringTable.Get(2040) + "n=1.5", Call("AppendDoubleValue", new[] { typeof(StringBuilder), typeof(string) }, new StringBuilder(), "n").ToString());
                Assert.Equal("\"list\":2.25", Row("AppendNumericValues", "list"));
            }
            finally
            {
                // The thread's culture is restored so later tests on this thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void JsonFragmentsAreValidJson()
        {
            addin._variables["flag"] = new List<string> { "True" };
            addin._variables["text"] = new List<string> { "say \"hi\" \\" };
            var rows = new[] { "\"a\":1", "\"b\":2" }.Select(row => new StringBuilder(row)).ToList();

            // The text "True" becomes the JSON literal true.
            Assert.Equal("\"flag\":true", Row("AppendEmptyValues", "flag"));
            // Quotes and backslashes are escaped with a backslash.
            Assert.Equal("\"text\":\"say \\\"hi\\\" \\\\\"", Row("AppendListValues", "text"));
            var json = Call("AppendSection", new[] { typeof(StringBuilder), typeof(string), typeof(List<StringBuilder>) }, new StringBuilder(), "s", rows);
            // Each row is wrapped in braces and the rows form an array under the section name.
            Assert.Equal("\"s\":[{\"a\":1},{\"b\":2}]", json.ToString());
        }

        [Fact]
        public void NamesWithoutAValueAreLeftOut()
        {
            addin._variables["names"] = new List<string> { "a", "b" };
            addin._variables["values"] = new List<string> { "1" };

            var rows = (List<StringBuilder>)Call("AppendPairedValues", new[] { typeof(List<StringBuilder>), typeof(string), typeof(string) }, new List<StringBuilder>(), "names", "values");

            // Names pair with values by position; "b" has no value and is left out.
            Assert.Equal("\"a\":\"1\"", Assert.Single(rows).ToString());
        }

        [Fact]
        public void StartDateWithAnInvalidMonthGivesNoEndDate()
        {
            addin._variables[StringTable.Get(1048)] = "5";
            addin._variables[StringTable.Get(1080)] = StringTable.Get(1130);
            var format = StringTable.Get(1112) + StringTable.Get(1118) + StringTable.Get(1124) + StringTable.Get(1020) + StringTable.Get(1032) + StringTable.Get(1040);
            // Year, month and day are read where their parts stand in the format.
            var start = "2026-13---01".PadRight(format.Length, '-');
            var args = new object[] { start, "", format };

            // The by-ref parameters come back through args.
            Call("GetPeriodBounds", new[] { typeof(string).MakeByRefType(), typeof(string).MakeByRefType(), typeof(string) }, args);

            // Month 13 cannot be read, so the end date stays empty.
            Assert.Equal("", args[1]);
        }

        [Fact]
        public void LastWeeksEndIsTheLatestSaturday()
        {
            addin._variables[StringTable.Get(812)] = StringTable.Get(946);
            var today = DateTime.Today;

            // DayOfWeek runs from Sunday 0 to Saturday 6, so (d + 1) % 7 counts days back to the
            // latest Saturday: Saturday gives 0, Sunday 1, Friday 6.
            var expected = today.AddDays(-(((int)today.DayOfWeek + 1) % 7));

            Assert.Equal(expected.ToString("yyyy-MM-dd"), Call("FormatMonthToken", new[] { typeof(string) }, "yyyy-MM-dd"));
        }
    }
}
