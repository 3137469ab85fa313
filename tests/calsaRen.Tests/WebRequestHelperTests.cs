using System;
using System.Collections.Specialized;
using calsaRen;
using ResourceStrings;
using Xunit;

namespace calsaRen.Tests
{
    public class WebRequestHelperTests : IDisposable
    {
        private readonly TestService service = new TestService();
        private readonly NameValueCollection none = new NameValueCollection();

        public void Dispose()
        {
            service.Dispose();
        }

        [Fact]
        public void LinesArrivingInPartsAreAllRead()
        {
            service.Reply = n => "one\ntwo\nthree\n";
            // The service sends the first two lines, then the rest, so reading must not stop after
            // the first part.
            service.FirstPart = "one\ntwo\n".Length;

            // Both request kinds must read all three lines.
            Assert.Equal(new[] { "one", "two", "three" }, WebRequestHelper.FetchLines(StringTable.Get(25426), service.Prefix, none, none));
            Assert.Equal(new[] { "one", "two", "three" }, WebRequestHelper.FetchLines(StringTable.Get(25494), service.Prefix, none, none));
        }

        [Fact]
        public void CsvReplyIsSplitIntoAlignedColumns()
        {
            service.Reply = n => "a,b\nc,d\ne,f,g,h\n";

            var columns = WebRequestHelper.FetchCsvRows(service.Prefix, none);

            Assert.Equal(new[] { "a", "c", "e" }, columns[0]);
            Assert.Equal(new[] { "b", "d", "f" }, columns[1]);
            // Rows narrower than the widest are padded with null in the extra columns.
            Assert.Equal(new[] { null, null, "g" }, columns[2]);
            Assert.Equal(new[] { null, null, "h" }, columns[3]);
        }
    }
}
