using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using calsaRen;
using ResourceStrings;
using Xunit;
using AddIn = calsaRen.calsaRen;

namespace calsaRen.Tests
{
    /// <summary>
    /// Drives RunFunctionAnchorText as the host does, against a link-data service that the test
    /// runs itself on 127.0.0.1.
    /// </summary>
    public class AnchorTextTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own service, so addresses holds only the requests of that test.
        /// </summary>
        private readonly TestService service = new TestService();
        private readonly List<string> addresses;
        private readonly string[] codes;
        private readonly string[] titles;

        public AnchorTextTests()
        {
            addresses = service.Addresses;
            // Separator is static: every AddIn created after this uses this service's prefix.
            AddIn.Separator = service.Prefix;

            var alternate = new AddIn().GetAlternateTable();
            codes = new[] { alternate[0].Code, alternate[1].Code };
            titles = new[] { alternate[0].Title, alternate[1].Title };
        }

        public void Dispose()
        {
            service.Dispose();
        }

        private string Rows(int from, int count)
        {
            var json = new StringBuilder("[");
            for (var i = from; i < from + count; i++)
            {
                if (i > from)
                    json.Append(",");
                // Each row keys its two values by the alternate codes, as "source-i" and
                // "anchor-i", so a row's place can be checked from its text.
                json.Append("{\"").Append(codes[0]).Append("\":\"source-").Append(i)
                    .Append("\",\"").Append(codes[1]).Append("\":\"anchor-").Append(i).Append("\"}");
            }
            return json.Append("]").ToString();
        }

        private AddIn NewAddin(string label, string limit)
        {
            var addin = new AddIn();
            // The label picks the stored account; these tests rely on "test" having one and
            // "nobody" having none.
            addin._variables[StringTable.Get(5232)] = label;
            addin._variables[StringTable.Get(5308)] = "site.test/page";
            // Both limit variables get the same value; with "0" paging goes on until a short page
            // arrives.
            addin._variables[StringTable.Get(5362)] = limit;
            addin._variables[StringTable.Get(5376)] = limit;
            addin._variables[StringTable.Get(5390)] = codes[0] + "," + codes[1];
            return addin;
        }

        private static string Cell(object result)
        {
            return new ColumnTable(result).TextColumns[0][0];
        }

        [Fact]
        public void FetchesAllPagesIntoOneTable()
        {
            // Pages 0 and 1 hold 50 rows and page 2 holds 20; the short page ends paging, so three
            // requests give 120 rows.
            service.Reply = n => Rows(n * 50, n < 2 ? 50 : 20);

            var table = new ColumnTable(NewAddin("test", "0").RunFunctionAnchorText(""));

            Assert.Equal(3, addresses.Count);
            // Later pages reuse the first address with an offset appended: 50, then 100.
            Assert.Equal(addresses[0] + StringTable.Get(6034) + "50", addresses[1]);
            Assert.Equal(addresses[0] + StringTable.Get(6034) + "100", addresses[2]);
            Assert.Equal(titles, new[] { table.ColumnNames[0], table.ColumnNames[1] });
            Assert.Equal(120, table.GetMaxRowCount());
            for (var i = 0; i < 120; i++)
            {
                Assert.Equal("source-" + i, table.TextColumns[0][i]);
                Assert.Equal("anchor-" + i, table.TextColumns[1][i]);
            }
        }

        [Fact]
        public void NoStoredAccountGivesAnEmptyTableWithoutARequest()
        {
            service.Reply = n => Rows(0, 50);

            // Without a stored account the result is an empty object[] and no request is sent.
            var result = NewAddin("nobody", "0").RunFunctionAnchorText("");

            Assert.IsType<object[]>(result);
            Assert.Equal(0, new ColumnTable(result).GetMaxRowCount());
            Assert.Empty(addresses);
        }

        [Fact]
        public void ErrorRepliesBecomeErrorResults()
        {
            // The service may send its error text with an error status.
            var error = StringTable.Get(5656) + " refused";
            service.Reply = n => error;
            // Error text sent with status 400 still comes back as the single cell's text.
            service.Status = 400;
            Assert.Equal(error, Cell(NewAddin("test", "0").RunFunctionAnchorText("")));

            service.Status = 200;
            service.Reply = n => StringTable.Get(5656) + StringTable.Get(5662);
            // The same prefix with status 200 maps to a different table text instead.
            Assert.Equal(StringTable.Get(5688), Cell(NewAddin("test", "0").RunFunctionAnchorText("")));
        }

        [Fact]
        public void AddressIsSignedWithTheSecretKey()
        {
            service.Reply = n => Rows(0, 1);

            NewAddin("test", "0").RunFunctionAnchorText("");

            var address = addresses[0];
            Assert.Contains(StringTable.Get(5544) + "access-id" + StringTable.Get(5568), address);
            var expiryStart = address.IndexOf(StringTable.Get(5568)) + StringTable.Get(5568).Length;
            var signatureStart = address.IndexOf(StringTable.Get(5598), expiryStart);
            var expiry = address.Substring(expiryStart, signatureStart - expiryStart);
            // Expected signature: HMAC-SHA1 keyed with the secret over the access id, a separator
            // and the expiry read from the address, Base64 then URL-encoded, at the end of the
            // address.
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes("secret-key")))
            {
                var hash = hmac.ComputeHash(Encoding.UTF8.GetBytes("access-id" + StringTable.Get(5624) + expiry));
                Assert.EndsWith(StringTable.Get(5598) + WebRequestHelper.UrlEncode(Convert.ToBase64String(hash)), address);
            }
        }

        [Fact]
        public void LimitOfFiftyOrFewerAsksForThatCountInOneRequest()
        {
            service.Reply = n => Rows(n * 50, 50);

            var table = new ColumnTable(NewAddin("test", "50").RunFunctionAnchorText(""));

            Assert.Single(addresses);
            // A limit of 50 or less is sent as the count in a single request with no offset
            // parameter.
            Assert.Contains(StringTable.Get(5526) + "50", addresses[0]);
            Assert.DoesNotContain(StringTable.Get(5504), addresses[0]);
            Assert.Equal(50, table.GetMaxRowCount());
        }

        [Fact]
        public void LimitAboveFiftyIsKeptOnTheLastPage()
        {
            service.Reply = n => Rows(n * 50, 50);

            var table = new ColumnTable(NewAddin("test", "60").RunFunctionAnchorText(""));

            // A limit of 60 takes two pages of 50, and the second is cut so the table ends at
            // exactly 60 rows, the last being source-59.
            Assert.Equal(2, addresses.Count);
            Assert.Equal(60, table.GetMaxRowCount());
            Assert.Equal("source-59", table.TextColumns[0][59]);
        }

        [Fact]
        public void FieldWithoutAColumnLeavesTheOthersInPlace()
        {
            service.Reply = n => Rows(0, 3);
            var addin = NewAddin("test", "0");
            // An unknown code gets no column and does not shift the known ones.
            addin._variables[StringTable.Get(5390)] = "unknown," + codes[0] + "," + codes[1];

            var table = new ColumnTable(addin.RunFunctionAnchorText(""));

            Assert.Equal(titles, new[] { table.ColumnNames[0], table.ColumnNames[1] });
            Assert.Equal(new[] { "source-0", "source-1", "source-2" }, table.TextColumns[0]);
            Assert.Equal(new[] { "anchor-0", "anchor-1", "anchor-2" }, table.TextColumns[1]);
        }

        [Fact]
        public void RequestWaitSleepsOnlyWhatIsLeftOfTheInterval()
        {
            // Without the short-wait account type the interval is 10 s, and 9.7 s of it are gone.
            var addin = new AddIn();
            typeof(AddIn).GetField("LastUpdated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(addin, DateTime.Now.AddMilliseconds(-9700));
            var wait = Task.Run(() => typeof(AddIn).GetMethod("WaitForRequestInterval", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addin, null));

            // Three seconds covers the 0.3 s still owed but fails if the whole 10 s interval is
            // slept.
            Assert.True(wait.Wait(3000));
        }
    }
}
