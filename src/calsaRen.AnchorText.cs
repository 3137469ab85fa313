/*
 * Runs one query against a remote web service for a target URL and returns the rows as a column
 * table packed into an object array. It reads the account label, credentials and query options
 * from stored variables. It turns the requested field codes into a summed column flag using the
 * alternate settings table, then builds a query string that ends with an expiry time and a
 * signature made with the secret key. It then requests pages of up to 50 rows, adds a column for
 * each requested field that has a known setting, and merges each page into the result. A progress
 * window stays up while later pages load, and service errors, exceptions or a cancel in that
 * window return an error result instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;

using ResourceStrings;

namespace calsaRen
{
    public partial class calsaRen
    {
        #region function wrappers
        /// <summary>
        /// The query argument is never read in the body; every input comes from stored variables
        /// and tables. The return type is object because the method returns either the packed
        /// result table or whatever BuildErrorResult produces.
        /// </summary>
        public object RunFunctionAnchorText(string query)
        {
            var resultTable = new ColumnTable();

            GetPrimaryTable();
            var alternateTable = GetAlternateTable();
            var targets = GetPrimaryTable();

            // Adds a fixed suffix to the title and a fixed prefix to the code of each entry
            // GetPrimaryTable returns; these entries are not read again in this method.
            foreach (var target in targets)
            {
                target.Title = target.Title + StringTable.Get(5200);
                target.Code = StringTable.Get(5224) + target.Code;
            }

            Label = GetVariableText(StringTable.Get(5232));
            // If no label is set, or the label has a certain value, the first stored account's
            // label is used instead.
            if (IsEmptyText(Label) || Label == StringTable.Get(5250))
                Label = FirstAccountLabel();

            // Credentials are stored under the label, with fixed suffixes appended for the secret
            // key and the account type.
            AccessId = GetValueByKey(Label);
            SecretKey = GetValueByKey(Label + StringTable.Get(5256));
            AccountType = GetValueByKey(Label + StringTable.Get(5280));

            // Without an access id or secret key no request is made and an empty table is
            // returned, packed like every other result.
            if (IsEmptyText(AccessId) || IsEmptyText(SecretKey))
                return (object[])GetObjects(resultTable);

            var targetUrl = GetVariableText(StringTable.Get(5308));
            var scope = GetVariableText(StringTable.Get(5318));
            var sort = GetVariableText(StringTable.Get(5332));
            GetVariableText(StringTable.Get(5348));

            // Defaults to 25 rows when no limit is stored and caps any stored limit at 100000; a
            // limit of 0 means no limit in the paging below.
            var maxRows = 25;
            if (_variables.ContainsKey(StringTable.Get(5362)))
                maxRows = GetVariableInt(StringTable.Get(5376));
            if (maxRows > 100000)
                maxRows = 100000;

            // Field codes are split on commas without trimming, so a code with spaces around it
            // matches no setting and gets no flag and no column.
            var fields = GetVariableText(StringTable.Get(5390)).Split(new[] { ',' });

            #region function post

            var post = new NameValueCollection();
            var headers = new StringBuilder();

            #endregion

            var queryBuilder = new StringBuilder();
            queryBuilder.Append(Separator).Append(StringTable.Get(5402));
            queryBuilder.Append(WebRequestHelper.UrlEncode(targetUrl));

            var requestUrl = StringTable.Get(5432);

            long columnFlags = 0L;
            var usedFlags = new List<string>();

            // For each requested field, the Flag of the first setting with the same Code is added,
            // provided its text parses as a long and that text has not been added before. For
            // example, flags 1 and 4 give 5. A flag text is never counted twice, and a setting
            // whose flag is not a number is passed over.
            foreach (var field in fields)
            {
                foreach (var setting in alternateTable)
                {
                    if (field != setting.Code)
                        continue;

                    var flagText = setting.Flag;
                    if (usedFlags.Contains(flagText))
                        continue;

                    long flag;
                    if (!long.TryParse(flagText, out flag))
                        continue;

                    columnFlags += flag;
                    usedFlags.Add(flagText);
                    break;
                }
            }

            queryBuilder.Append(StringTable.Get(5442));
            queryBuilder.Append(columnFlags.ToString(StringTable.Get(5458)));
            queryBuilder.Append(StringTable.Get(5466)).Append(scope);
            queryBuilder.Append(StringTable.Get(5484)).Append(sort);

            // A limit above 50, or no limit, appends one fixed part; a limit from 1 to 50 appends
            // another part followed by the limit itself.
            if (maxRows > 50 || maxRows == 0)
                queryBuilder.Append(StringTable.Get(5504));
            else
                queryBuilder.Append(StringTable.Get(5526)).Append(maxRows.ToString());

            queryBuilder.Append(StringTable.Get(5544));
            queryBuilder.Append(AccessId);
            queryBuilder.Append(StringTable.Get(5568));

            // The expiry is the Unix time in whole seconds plus 300, so it lies five minutes ahead
            // of now; the same text goes into both the query and the signed text.
            var elapsed = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
            var expires = (int)elapsed.TotalSeconds + 300;
            var expiresText = expires.ToString(StringTable.Get(5590));

            queryBuilder.Append(expiresText);
            queryBuilder.Append(StringTable.Get(5598));

            // The signed text is the access id plus a fixed part plus the expiry, and it must match
            // the values placed in the query above.
            var stringToSign = string.Concat(AccessId, StringTable.Get(5624), expiresText);
            // The signature is URL-encoded because it is appended to the query string as the last
            // value.
            var signature = WebRequestHelper.UrlEncode(ComputeSignature(stringToSign, SecretKey));
            queryBuilder.Append(signature);

            // The progress window is created here but shown only once a further page is requested;
            // every exit path below closes it.
            var progressForm = new ConnectorForm();

            try
            {
                var pageQuery = queryBuilder;
                var page = 0;
                var totalRows = 0;
                resultTable = new ColumnTable();

                // The loop runs while a query is pending. pageQuery is emptied after each response
                // and is refilled only when a full page of 50 rows came back and the limit is not
                // yet reached. With a limit of 120, the pages at offsets 0 and 50 give 50 rows
                // each, and the third page is cut to 20 rows; since 20 is not 50, the loop ends
                // with 120 rows.
                while (pageQuery.Length > 0)
                {
                    var pageTable = new ColumnTable();

                    WaitForRequestInterval();

                    var response = SendRequest(requestUrl, pageQuery, post, headers);

                    NotifyStep(StringTable.Get(5630), page, 0, response);

                    // A response beginning with a fixed text is treated as a service error. If it
                    // also contains a second fixed text, a fixed message is returned; otherwise
                    // the response itself becomes the error text.
                    if (StartsWithText(response, StringTable.Get(5656)))
                    {
                        progressForm.Close();

                        if (ContainsText(response, StringTable.Get(5662)))
                            return BuildErrorResult(StringTable.Get(5688));

                        return BuildErrorResult(response);
                    }

                    var parsed = ParseJson(response);

                    pageQuery = new StringBuilder();

                    // Only a JSON array is read as rows. Any other parsed value leaves the page
                    // empty, which ends the loop because pageQuery has just been emptied.
                    if (parsed.GetType() == typeof(ArrayList))
                    {
                        // If a row cannot be read, the rest of this page is dropped without an
                        // error and the rows filled so far are kept.
                        try
                        {
                            var rows = (ArrayList)parsed;
                            var rowCount = rows.Count;

                            // Rows past the limit are left out, so a limit of 60 keeps 10 rows of
                            // the second page.
                            if (maxRows > 0 && totalRows + rowCount > maxRows)
                                rowCount = maxRows - totalRows;

                            if (rowCount > 0)
                            {
                                var firstRow = (Hashtable)rows[0];
                                // The fields that get a column, in column order.
                                var columnFields = new List<string>();

                                foreach (var field in fields)
                                {
                                    foreach (var setting in alternateTable)
                                    {
                                        if (field != setting.Code)
                                            continue;

                                        var columnName = setting.Title;

                                        // A setting whose DataType matches a fixed text gets a
                                        // number column, and all others get a text column, each
                                        // sized to the number of rows kept.
                                        if (setting.DataType == StringTable.Get(5750))
                                            AddNumericColumn(pageTable, new double?[rowCount], columnName);
                                        else
                                            AddStringColumn(pageTable, new string[rowCount], columnName);

                                        columnFields.Add(field);
                                        break;
                                    }
                                }

                                // The scope picks a prefix that is put before each field code to
                                // form the key read from a row; a scope that matches none of the
                                // listed values reads the bare field codes.
                                var keyPrefix = "";

                                if (scope == StringTable.Get(5766))
                                    keyPrefix = StringTable.Get(5798);
                                else if (scope == StringTable.Get(5808))
                                    keyPrefix = StringTable.Get(5850);
                                else if (scope == StringTable.Get(5860))
                                    keyPrefix = StringTable.Get(5896);
                                else if (scope == StringTable.Get(5906))
                                    keyPrefix = StringTable.Get(5934);
                                else if (scope == StringTable.Get(5944))
                                    keyPrefix = StringTable.Get(5982);
                                else if (scope == StringTable.Get(5992))
                                    keyPrefix = StringTable.Get(6024);

                                for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
                                {
                                    var row = (Hashtable)rows[rowIndex];

                                    for (var fieldIndex = 0; fieldIndex < columnFields.Count; fieldIndex++)
                                    {
                                        var key = keyPrefix + columnFields[fieldIndex];

                                        // A missing key leaves that cell empty instead of failing
                                        // the row.
                                        if (!row.ContainsKey(key))
                                            continue;

                                        // Column positions follow the order of the requested
                                        // fields that have a column, so fieldIndex picks the
                                        // matching column; kind 2 holds numbers and anything else
                                        // holds text. A value that is not a number, such as a
                                        // JSON null, leaves a number cell empty.
                                        if (pageTable.ColumnKinds[fieldIndex] != 2)
                                            pageTable.TextColumns[fieldIndex][rowIndex] = row[key].ToString();
                                        else
                                            pageTable.NumberColumns[fieldIndex][rowIndex] = row[key] as double?;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    var pageRows = GetRowCount(pageTable);

                    // While the result is still empty, the current page replaces it, even if that
                    // page is empty too; once it has rows, later pages are merged onto it.
                    if (GetRowCount(resultTable) == 0)
                        resultTable = pageTable;
                    else
                        resultTable = (ColumnTable)MergeTables(resultTable, pageTable);

                    totalRows += pageRows;

                    if (pageRows > 0 && pageRows == 50)
                    {
                        if (maxRows == 0 || totalRows < maxRows)
                        {
                            page++;

                            // The next query is the base query plus an offset equal to the rows
                            // read so far, so the second page starts at 50 and the third at 100.
                            pageQuery = new StringBuilder(string.Concat(queryBuilder.ToString(), StringTable.Get(6034), totalRows.ToString()));

                            // The page count shown is the limit divided by 50 using integer
                            // division, so a limit of 120 shows 2, and no limit shows 2000.
                            var pageCount = maxRows / 50;
                            if (pageCount == 0)
                                pageCount = 2000;

                            SetProgressText(progressForm, string.Concat(StringTable.Get(6054), page.ToString(), StringTable.Get(6070), pageCount.ToString()));
                            SetCountText(progressForm, totalRows.ToString() + StringTable.Get(6082));

                            if (!progressForm.IsShown)
                                progressForm.Show();

                            // DoEvents lets the window draw and handle a click before the next
                            // request, and the cancel check reads the result that click set.
                            Application.DoEvents();

                            if (progressForm.DialogResult == DialogResult.Cancel)
                            {
                                progressForm.Close();
                                return BuildErrorResult(StringTable.Get(6124));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception raised inside the loop closes the window and returns its message
                // after a fixed prefix.
                progressForm.Close();
                return BuildErrorResult(StringTable.Get(6148) + e.Message);
            }

            progressForm.Close();

            // The result is packed the same way as the empty table returned when credentials are
            // missing.
            return (object[])GetObjects(resultTable);
        }
        #endregion
    }
}
