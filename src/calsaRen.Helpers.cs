/*
 * Helper members of the add-in's partial class fall into four groups: two builders of fixed
 * field-definition tables, a pacing wait between requests, a static constructor that assembles
 * ribbon markup, and thin static wrappers. The wrappers cast their object arguments and pass them
 * on to string, ColumnTable, form-label, configuration, HMAC, web-request and JSON routines. In
 * the static constructor, AssemblyIdentity and AddinName are set before the ribbon strings that
 * read them, and ribbonXml embeds ribbonXmlLarge. WaitForRequestInterval keeps LastUpdated across
 * calls, so one call returns no sooner than the interval after the previous call returned.
 * SendRequest returns reply text, which ParseJson can turn into an ArrayList of Hashtables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace calsaRen
{
    public partial class calsaRen {

        /// <summary>
        /// Builds a new array of eight FieldDefinition entries on every call, each made from seven
        /// resource strings. The order of the Add calls is the order of the result. Each caller
        /// gets its own array, so changing one result leaves later results unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal FieldDefinition[] GetPrimaryTable()
        {
            var list = new List<FieldDefinition>();
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(18056), ResourceStrings.StringTable.eHJNYN113(18070), ResourceStrings.StringTable.eHJNYN113(18098), ResourceStrings.StringTable.eHJNYN113(18108), ResourceStrings.StringTable.eHJNYN113(18114), ResourceStrings.StringTable.eHJNYN113(18122), ResourceStrings.StringTable.eHJNYN113(18360))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(18370), ResourceStrings.StringTable.eHJNYN113(18396), ResourceStrings.StringTable.eHJNYN113(18412), ResourceStrings.StringTable.eHJNYN113(18422), ResourceStrings.StringTable.eHJNYN113(18428), ResourceStrings.StringTable.eHJNYN113(18436), ResourceStrings.StringTable.eHJNYN113(18498))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(18508), ResourceStrings.StringTable.eHJNYN113(18556), ResourceStrings.StringTable.eHJNYN113(18572), ResourceStrings.StringTable.eHJNYN113(18582), ResourceStrings.StringTable.eHJNYN113(18588), ResourceStrings.StringTable.eHJNYN113(18598), ResourceStrings.StringTable.eHJNYN113(18710))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(18720), ResourceStrings.StringTable.eHJNYN113(18752), ResourceStrings.StringTable.eHJNYN113(18768), ResourceStrings.StringTable.eHJNYN113(18778), ResourceStrings.StringTable.eHJNYN113(18786), ResourceStrings.StringTable.eHJNYN113(18798), ResourceStrings.StringTable.eHJNYN113(18948))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(18958), ResourceStrings.StringTable.eHJNYN113(19002), ResourceStrings.StringTable.eHJNYN113(19018), ResourceStrings.StringTable.eHJNYN113(19028), ResourceStrings.StringTable.eHJNYN113(19036), ResourceStrings.StringTable.eHJNYN113(19048), ResourceStrings.StringTable.eHJNYN113(19162))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(19172), ResourceStrings.StringTable.eHJNYN113(19190), ResourceStrings.StringTable.eHJNYN113(19206), ResourceStrings.StringTable.eHJNYN113(19216), ResourceStrings.StringTable.eHJNYN113(19222), ResourceStrings.StringTable.eHJNYN113(19234), ResourceStrings.StringTable.eHJNYN113(19292))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(19302), ResourceStrings.StringTable.eHJNYN113(19332), ResourceStrings.StringTable.eHJNYN113(19348), ResourceStrings.StringTable.eHJNYN113(19358), ResourceStrings.StringTable.eHJNYN113(19364), ResourceStrings.StringTable.eHJNYN113(19376), ResourceStrings.StringTable.eHJNYN113(19446))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(19456), ResourceStrings.StringTable.eHJNYN113(19486), ResourceStrings.StringTable.eHJNYN113(19502), ResourceStrings.StringTable.eHJNYN113(19512), ResourceStrings.StringTable.eHJNYN113(19518), ResourceStrings.StringTable.eHJNYN113(19530), ResourceStrings.StringTable.eHJNYN113(19600))));
            return list.ToArray();
        }
        /// <summary>
        /// Builds the same kind of array as GetPrimaryTable but with nine entries from a separate
        /// range of resource strings, again new on each call and in the order they are added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal FieldDefinition[] GetAlternateTable()
        {
            List<FieldDefinition> list = new List<FieldDefinition>();
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(19610), ResourceStrings.StringTable.eHJNYN113(19642), ResourceStrings.StringTable.eHJNYN113(19658), ResourceStrings.StringTable.eHJNYN113(19668), ResourceStrings.StringTable.eHJNYN113(19674), ResourceStrings.StringTable.eHJNYN113(19680), ResourceStrings.StringTable.eHJNYN113(19744))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(19754), ResourceStrings.StringTable.eHJNYN113(19802), ResourceStrings.StringTable.eHJNYN113(19818), ResourceStrings.StringTable.eHJNYN113(19828), ResourceStrings.StringTable.eHJNYN113(19834), ResourceStrings.StringTable.eHJNYN113(19842), ResourceStrings.StringTable.eHJNYN113(20038))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(20048), ResourceStrings.StringTable.eHJNYN113(20106), ResourceStrings.StringTable.eHJNYN113(20122), ResourceStrings.StringTable.eHJNYN113(20132), ResourceStrings.StringTable.eHJNYN113(20140), ResourceStrings.StringTable.eHJNYN113(20148), ResourceStrings.StringTable.eHJNYN113(20392))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(20402), ResourceStrings.StringTable.eHJNYN113(20450), ResourceStrings.StringTable.eHJNYN113(20466), ResourceStrings.StringTable.eHJNYN113(20476), ResourceStrings.StringTable.eHJNYN113(20484), ResourceStrings.StringTable.eHJNYN113(20492), ResourceStrings.StringTable.eHJNYN113(20666))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(20676), ResourceStrings.StringTable.eHJNYN113(20734), ResourceStrings.StringTable.eHJNYN113(20750), ResourceStrings.StringTable.eHJNYN113(20760), ResourceStrings.StringTable.eHJNYN113(20768), ResourceStrings.StringTable.eHJNYN113(20776), ResourceStrings.StringTable.eHJNYN113(20990))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(21000), ResourceStrings.StringTable.eHJNYN113(21062), ResourceStrings.StringTable.eHJNYN113(21078), ResourceStrings.StringTable.eHJNYN113(21088), ResourceStrings.StringTable.eHJNYN113(21098), ResourceStrings.StringTable.eHJNYN113(21106), ResourceStrings.StringTable.eHJNYN113(21324))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(21334), ResourceStrings.StringTable.eHJNYN113(21384), ResourceStrings.StringTable.eHJNYN113(21400), ResourceStrings.StringTable.eHJNYN113(21410), ResourceStrings.StringTable.eHJNYN113(21420), ResourceStrings.StringTable.eHJNYN113(21430), ResourceStrings.StringTable.eHJNYN113(21654))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(21664), ResourceStrings.StringTable.eHJNYN113(21714), ResourceStrings.StringTable.eHJNYN113(21730), ResourceStrings.StringTable.eHJNYN113(21740), ResourceStrings.StringTable.eHJNYN113(21750), ResourceStrings.StringTable.eHJNYN113(21760), ResourceStrings.StringTable.eHJNYN113(21984))));
            list.Add((new FieldDefinition(ResourceStrings.StringTable.eHJNYN113(21994), ResourceStrings.StringTable.eHJNYN113(22018), ResourceStrings.StringTable.eHJNYN113(22034), ResourceStrings.StringTable.eHJNYN113(22044), ResourceStrings.StringTable.eHJNYN113(22056), ResourceStrings.StringTable.eHJNYN113(22062), ResourceStrings.StringTable.eHJNYN113(22378))));
            return list.ToArray();
        }

        /// <summary>
        /// Thread.Sleep blocks whichever thread calls this method, for up to the full interval of
        /// 10000 ms.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WaitForRequestInterval()
        {
            // The default wait is 10000 ms. When the account-type check below passes, it drops to
            // 5 ms.
            int interval = 10000;
            // IsSameText uses ordinal, case-sensitive ==, so a value that differs only in letter
            // case keeps the 10000 ms interval.
            if (IsSameText(AccountType, ResourceStrings.StringTable.eHJNYN113(22388)))
            {
                interval = 5;
            }
            // Elapsed stays a double until it is known to be below the interval, since the time
            // since DateTime.MinValue on the first call does not fit in an int.
            double elapsed = (DateTime.Now - this.LastUpdated).TotalMilliseconds;
            // Only the remainder of the interval is slept. For example, with a 10000 ms interval
            // and 4000 ms elapsed, the thread sleeps 6000 ms. If elapsed has already reached the
            // interval, there is no sleep.
            if (elapsed < interval)
            {
                // The cast truncates the fraction, so 4000.7 ms elapsed becomes 4000 and the sleep
                // is 6000 ms. If the clock was set back since the last call, elapsed is negative
                // and the sleep grows: elapsed -3000 ms gives a sleep of 13000 ms.
                interval -= (int)elapsed;
                Thread.Sleep(interval);
            }
            // The time is stored after the sleep, so the next call measures from when this call
            // returned, not from when it was entered.
            this.LastUpdated = DateTime.Now;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NotifyStep(string text, int current, int next, string status)
        {
        }

        /// <summary>
        /// Runs once, before the first use of any static member or the first instance of the class.
        /// Any exception thrown here makes the type unusable for the rest of the process.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static calsaRen()
        {
            // These four fields depend on nothing else in this constructor, so their position
            // ahead of the rest is free.
            Separator = ResourceStrings.StringTable.eHJNYN113(22400);
            DefaultSheetName = ResourceStrings.StringTable.eHJNYN113(22472);
            ExtensionId = ResourceStrings.StringTable.eHJNYN113(22478);
            ButtonCaption = ResourceStrings.StringTable.eHJNYN113(22512);
            // This must be set before the ribbon strings below, which pass it to GetAssemblyName.
            AssemblyIdentity = Assembly.GetExecutingAssembly().GetName();
            // This must be built before ribbonXmlLarge and ribbonXmlMedium, which embed it.
            // Resource fragments alternate with the value of GetNewLine, which is called again for
            // each fragment.
            AddinName = string.Concat(new string[]
            {
            ResourceStrings.StringTable.eHJNYN113(22548),
            (string)GetNewLine(),
            ResourceStrings.StringTable.eHJNYN113(22760),
            (string)GetNewLine(),
            ResourceStrings.StringTable.eHJNYN113(22962),
            (string)GetNewLine(),
            ResourceStrings.StringTable.eHJNYN113(23214),
            (string)GetNewLine(),
            ResourceStrings.StringTable.eHJNYN113(23462),
            (string)GetNewLine(),
            ResourceStrings.StringTable.eHJNYN113(23712),
            (string)GetNewLine(),
            ResourceStrings.StringTable.eHJNYN113(23946),
            (string)GetNewLine()
            });
            // An object[] is used so that the result of GetAssemblyName can be concatenated
            // without a cast. string.Concat turns each element into a string and treats null as
            // empty.
            ribbonXmlLarge = string.Concat(new object[]
            {
            ResourceStrings.StringTable.eHJNYN113(24190),
            GetAssemblyName(AssemblyIdentity),
            ResourceStrings.StringTable.eHJNYN113(24458),
            GetNewLine(),
            AddinName,
            ResourceStrings.StringTable.eHJNYN113(24466),
            GetNewLine()
            });
            // The same pattern as ribbonXmlLarge but with its own resource fragments. ribbonXml
            // below uses only ribbonXmlLarge.
            ribbonXmlMedium = string.Concat(new object[]
            {
            ResourceStrings.StringTable.eHJNYN113(24484),
            GetAssemblyName(AssemblyIdentity),
            ResourceStrings.StringTable.eHJNYN113(24754),
            GetNewLine(),
            AddinName,
            ResourceStrings.StringTable.eHJNYN113(24762),
            GetNewLine()
            });
            // ribbonXml wraps ribbonXmlLarge between two fragments, and each of those fragments is
            // followed by a line break.
            ribbonXml = string.Concat(new string[]
            {
                    ResourceStrings.StringTable.eHJNYN113(24780),
                    (string)GetNewLine(),
                    ribbonXmlLarge,
                    ResourceStrings.StringTable.eHJNYN113(24870),
                    (string)GetNewLine()
            });
            // Both fields hold the same string instance. Strings are immutable, so reassigning
            // either field later leaves the other unchanged.
            ribbonXmlSetup = ribbonXml;
        }
        /// <summary>
        /// This is the culture-sensitive StartsWith(string) overload. A null text throws
        /// NullReferenceException, and a null prefix throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StartsWithText(object text, object prefix)
        {
            return ((string)text).StartsWith((string)prefix);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }
        /// <summary>
        /// The cast picks the addColumn overload: string[] values go to the string overload. An
        /// array of another element type throws InvalidCastException rather than falling through to
        /// a different overload.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddStringColumn(object table, object values, object name)
        {
            ((ColumnTable)table).addColumn((string[])values, (string)name);
        }
        /// <summary>
        /// Takes a double?[], so a null entry is a missing number rather than zero. A plain
        /// double[] fails the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddNumericColumn(object table, object values, object name)
        {
            ((ColumnTable)table).addColumn((double?[])values, (string)name);
        }
        /// <summary>
        /// Takes a DateTime?[]. A null entry is a missing date, and a plain DateTime[] fails the
        /// cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDateColumn(object table, object values, object name)
        {
            ((ColumnTable)table).addColumn((DateTime?[])values, (string)name);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetObjects(object table)
        {
            return ((ColumnTable)table).objects();
        }
        /// <summary>
        /// String.Contains(string) compares ordinally and case-sensitively. A null part throws
        /// ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object text, object part)
        {
            return ((string)text).Contains((string)part);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetRowCount(object table)
        {
            return ((ColumnTable)table).GetMaxRowCount();
        }
        /// <summary>
        /// A new table with the first table's rows followed by the second's.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object MergeTables(object first, object second)
        {
            // The receiver is the first argument and the parameter is the second, so swapping the
            // arguments swaps which table's rows lead.
            return ((ColumnTable)first).CopyTable((ColumnTable)second);
        }
        /// <summary>
        /// As with any WinForms control, these labels should be set on the thread that created the
        /// form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetProgressText(object form, object text)
        {
            ((ConnectorForm)form).pageLabel.Text = (string)text;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCountText(object form, object text)
        {
            ((ConnectorForm)form).countLabel.Text = (string)text;
        }
        /// <summary>
        /// A stored setting of the add-in, read from its appSettings; null when the key is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string GetValueByKey(object key)
        {
            // The key is passed on as an object without a cast, so its type is checked only inside
            // the helper.
            return (string)WebRequestHelper.GetValueByKey(System.Configuration.ConfigurationManager.AppSettings, key);
        }
        /// <summary>
        /// The label of the first stored account, which is the first appSettings key, or "" when
        /// nothing is stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string FirstAccountLabel()
        {
            var settings = System.Configuration.ConfigurationManager.AppSettings;
            // NameValueCollection.GetKey throws ArgumentOutOfRangeException for index 0 on an
            // empty collection, so the count check comes first.
            if (settings.Count == 0)
                return "";
            // The first key in the collection's order, with no sorting applied.
            return settings.GetKey(0);
        }
        /// <summary>
        /// Base64 of the HMAC-SHA1 of the text, keyed with the secret key; the caller URL-encodes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ComputeSignature(object textToSign, object secretKey)
        {
            // Both the key and the text are encoded as UTF-8. The using block disposes the HMAC
            // even if hashing throws.
            using (var hmac = new System.Security.Cryptography.HMACSHA1(System.Text.Encoding.UTF8.GetBytes((string)secretKey)))
            {
                // SHA-1 gives 20 bytes. Twenty bytes make 7 Base64 groups, so the result is 28
                // characters ending in one '='. It can also contain '+' and '/', which have
                // meaning in query strings.
                return Convert.ToBase64String(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes((string)textToSign)));
            }
        }
        /// <summary>
        /// Sends a request with that method to the address in query and returns the reply's text.
        /// Each "Name: value" line in headers becomes a header; post is not sent. On an error the
        /// error reply's text is returned, or the exception's message when there is no reply.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string SendRequest(object method, object query, object post, object headers)
        {
            // A null query or headers argument throws NullReferenceException at ToString.
            var request = WebRequestHelper.CreateWebRequest(query.ToString());
            WebRequestHelper.SetMethod(request, method);
            // Splitting on both '\r' and '\n' with RemoveEmptyEntries accepts CRLF, LF or CR line
            // endings and drops blank lines. For example, "A: 1\r\n\r\nB: 2" yields two header
            // lines.
            foreach (var header in headers.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                WebRequestHelper.AddHeader(WebRequestHelper.GetHeaders(request), header);
            }
            System.Net.WebResponse response;
            try
            {
                // Only WebException is caught. Any other exception from the request goes to the
                // caller.
                response = (System.Net.WebResponse)WebRequestHelper.GetWebResponse(request);
            }
            catch (System.Net.WebException e)
            {
                // When the server replied with an error status, its body is read below just like a
                // success body, so the returned text alone does not show which one it was.
                response = (System.Net.WebResponse)WebRequestHelper.GetErrorResponse(e);
                if (response == null)
                    return (string)WebRequestHelper.GetExceptionMessage(e);
            }
            // The response and the reader are both disposed on leaving the block, even when
            // reading throws.
            using (response)
            using (var reader = new System.IO.StreamReader((System.IO.Stream)WebRequestHelper.OpenResponseStream(response)))
            {
                return (string)WebRequestHelper.ReadAllText(reader);
            }
        }
        /// <summary>
        /// A JSON array becomes an ArrayList with one Hashtable per element, from the decoder's
        /// table whose row 0 names the columns; an element with no fields adds no row. Any other
        /// text is returned as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ParseJson(object text)
        {
            // Leading whitespace is ignored before the '[' check. A JSON object or plain text
            // comes back as the same string. A null text throws NullReferenceException.
            if (!((string)text).TrimStart().StartsWith("["))
                return text;
            // The decoder is given an empty string as its second argument.
            object[,] table = new JsonDecoder().JsonDecode((string)text, "");
            var rows = new System.Collections.ArrayList();
            // Rows start at 1 because row 0 holds the column names. For example, a table
            // [["id","name"],[1,"a"],[null,null]] gives one Hashtable {id:1, name:"a"}, and the
            // all-null row is dropped.
            for (int row = 1; row < table.GetLength(0); row++)
            {
                var fields = new System.Collections.Hashtable();
                for (int column = 0; column < table.GetLength(1); column++)
                {
                    // Null cells are skipped, so a missing field is absent from the Hashtable
                    // rather than present with null. If two columns share a name, the later
                    // column's value wins.
                    if (table[row, column] != null)
                        fields[table[0, column]] = table[row, column];
                }
                if (fields.Count > 0)
                    rows.Add(fields);
            }
            // When no element has fields, the result is an empty ArrayList rather than the
            // original text.
            return rows;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsEmptyText(object text)
        {
            // True for null and "", false for whitespace such as " ". A non-string argument throws
            // InvalidCastException.
            return string.IsNullOrEmpty((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool EqualsText(object text, object tag, StringComparison comparison)
        {
            // The static string.Equals accepts null on either side: two nulls are equal, and one
            // null is unequal.
            return string.Equals((string)text, (string)tag, comparison);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool TextEquals(object text, object tag, StringComparison comparison)
        {
            // Unlike EqualsText, this is an instance call, so a null text throws
            // NullReferenceException, while a null tag just returns false.
            return ((string)text).Equals((string)tag, comparison);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsSameText(object a, object b)
        {
            // == on strings is ordinal, case-sensitive and null-safe, so two nulls compare equal.
            return (string)a == (string)b;
        }
        /// <summary>
        /// Returned as object so it can go straight into the object[] concatenations. The string[]
        /// concatenations cast it back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNewLine()
        {
            // The line break put between the fragments of the ribbon markup.
            return Environment.NewLine;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object assemblyName)
        {
            // AssemblyName.Name is the simple name only, without version, culture or public key
            // token.
            return ((AssemblyName)assemblyName).Name;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime GetToday()
        {
            // DateTime.Today is the local date at midnight, with Kind Local.
            return DateTime.Today;
        }
    }
}
