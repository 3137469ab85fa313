/*
 * Sends HTTP requests through HttpWebRequest and turns each reply into a list of lines, a single
 * string, or a table of columns parsed from comma-separated text. It also percent-encodes and
 * decodes values and pulls single values out of text with a regex or a JSON key. Callers pass a
 * method string, a URL, a NameValueCollection of headers, and either a NameValueCollection of
 * parameters or a body object. The method string is compared with entries read from
 * ResourceStrings.StringTable; an unmatched method gives an empty list, null or a fixed table
 * text, depending on the entry point. Every request uses the system proxy and a user agent taken
 * from the table, and a WebException raised while getting the reply is returned as message text
 * instead of being thrown. Many one-line wrappers that take and return object carry out single
 * framework calls, and several request methods are built from them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
namespace calsaRen {
	internal static partial class WebRequestHelper {
		/// <summary>
		/// Sends one request and returns the reply body split into lines. The first table method
		/// string sends a request that carries only headers. The second builds a body from
		/// parameters and writes it before reading the reply. Any other method returns an empty
		/// list without touching the network. headers, and for the second branch parameters too,
		/// must be NameValueCollection instances; any other type throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static List<string> FetchLines(object method, object url, object headers, object parameters) {
			List<string> lines = new List<string>();
			// method is cast to string before the comparison, so an argument of another type
			// throws before any request is made.
			if ((string)method == ResourceStrings.StringTable.GetString(25426)) {
				// WebRequest.Create picks the request class from the URL scheme, and the cast to
				// HttpWebRequest throws for a scheme that does not produce one, such as file.
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create((string)url);
				request.Method = ResourceStrings.StringTable.GetString(25436);
				request.UserAgent = ResourceStrings.StringTable.GetString(25446);
				// NameValueCollection.Add copies every name and value from headers into the
				// request's WebHeaderCollection, which rejects restricted names such as
				// Content-Length with an ArgumentException.
				request.Headers.Add((System.Collections.Specialized.NameValueCollection)headers);
				request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
				try {
					// GetResponse throws WebException both for error statuses such as 404 and for
					// connection failures, and both cases land in the catch below.
					System.Net.WebResponse response = request.GetResponse();
					// The StreamReader decodes as UTF-8 unless the stream starts with a byte order
					// mark for another encoding.
					System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
					try {
						// Reads until ReadLine returns null. Peek is not used, since it returns -1
						// whenever the data received so far is used up, before the stream ends.
						// Each line is added without its line terminator.
						string line;
						while ((line = reader.ReadLine()) != null) {
							lines.Add(line);
						}
					}
					finally {
						if (reader != null) {
							reader.Dispose();
						}
					}
				}
				catch (System.Net.WebException ex) {
					// A failure caused by an error status carries the error reply, which is closed
					// so its connection is released; a connection failure has no reply to close.
					if (ex.Response != null) {
						ex.Response.Close();
					}
					// Any lines already collected are dropped, and the result becomes a single
					// line made of a table prefix followed by the exception message.
					lines = new List<string>() {
						ResourceStrings.StringTable.GetString(25476) + ex.Message
					};
				}
				return lines;
			}
			else if ((string)method == ResourceStrings.StringTable.GetString(25494)) {
				// The body holds, for each parameter key, the key, a table separator and the
				// encoded value, with another table string placed between pairs.
				System.Text.StringBuilder body = new System.Text.StringBuilder();
				// Keys come out in the order they were first added. A key added several times
				// appears once, and the indexer below returns all its values joined with commas,
				// which UrlEncode then escapes.
				foreach (string key in ((System.Collections.Specialized.NameObjectCollectionBase)parameters).Keys) {
					// The joiner is written only before the second and later pairs, so the body
					// never starts with it.
					if (body.Length > 0) {
						body.Append(ResourceStrings.StringTable.GetString(25506));
					}
					// One more table replacement is applied to each value after UrlEncode. A null
					// or empty value encodes to an empty string, which leaves the key and
					// separator with nothing after them.
					body.Append(key + ResourceStrings.StringTable.GetString(25512) + UrlEncode(((System.Collections.Specialized.NameValueCollection)parameters)[key]).Replace(ResourceStrings.StringTable.GetString(25518), ResourceStrings.StringTable.GetString(25528)));
				}
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create((string)url);
				request.Method = ResourceStrings.StringTable.GetString(25534);
				request.UserAgent = ResourceStrings.StringTable.GetString(25546);
				// Unlike the first branch, each header is added as one string of name, table
				// separator and value, and WebHeaderCollection.Add(string) splits it back into a
				// name and a value.
				foreach (string headerName in ((System.Collections.Specialized.NameObjectCollectionBase)headers).Keys) {
					request.Headers.Add(headerName + ResourceStrings.StringTable.GetString(25576) + ((System.Collections.Specialized.NameValueCollection)headers)[headerName]);
				}
				request.ContentType = ResourceStrings.StringTable.GetString(25584);
				// The body is encoded as UTF-8, so ContentLength counts bytes, not characters: é
				// adds 2 to it.
				byte[] data = System.Text.Encoding.UTF8.GetBytes(body.ToString());
				// ContentLength has to be set before GetRequestStream, because HttpWebRequest
				// throws InvalidOperationException if it is changed once the stream is open.
				request.ContentLength = data.Length;
				request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
				// GetRequestStream connects and sends the headers. It sits outside the try, so a
				// WebException raised here reaches the caller.
				System.IO.Stream requestStream = request.GetRequestStream();
				requestStream.Write(data, 0, data.Length);
				// response is declared outside the try so the catch can reuse the variable for the
				// error reply.
				System.Net.WebResponse response = null;
				try {
					response = request.GetResponse();
					System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
					try {
						string line;
						while ((line = reader.ReadLine()) != null) {
							lines.Add(line);
						}
					}
					finally {
						if (reader != null) {
							reader.Dispose();
						}
					}
				}
				catch (System.Net.WebException ex) {
					// The error body is read and searched only when the exception message contains
					// a table marker. Every other failure goes to the generic branch below.
					if (ex.Message.Contains(ResourceStrings.StringTable.GetString(25654))) {
						// On this path ex.Response is used directly, and its stream holds the body
						// that the server sent along with the error status.
						response = ex.Response;
						string errorText = "";
						// The using block disposes the error stream, which also releases the error
						// reply's connection.
						using (System.IO.Stream errorStream = response.GetResponseStream()) {
							System.IO.StreamReader errorReader = new System.IO.StreamReader(errorStream, System.Text.Encoding.UTF8);
							errorText = errorReader.ReadToEnd();
						}
						if (errorText.Contains(ResourceStrings.StringTable.GetString(25680))) {
							// The message is cut out in two steps. First, everything before a
							// start marker is dropped, keeping the text from six characters past
							// where that table string begins. Then, if an end marker is present,
							// everything from the end marker on is dropped.
							errorText = errorText.Substring(errorText.IndexOf(ResourceStrings.StringTable.GetString(25696)) + 6);
							if (errorText.Contains(ResourceStrings.StringTable.GetString(25712))) {
								errorText = errorText.Substring(0, errorText.IndexOf(ResourceStrings.StringTable.GetString(25730)));
								// A result line is produced only when both markers were found, and
								// it is the extracted text behind a table prefix.
								lines = new List<string>() {
									ResourceStrings.StringTable.GetString(25748) + errorText
								};
							}
						}
						// lines is still empty here unless a message was extracted above, so a
						// fixed table message takes its place. The raw reply body is never
						// returned.
						if (lines.Count == 0) {
							lines = new List<string>() {
								ResourceStrings.StringTable.GetString(25776)
							};
						}
					}
					else {
						// Failures whose message lacks the marker are handled as in the first
						// branch: any error reply is closed, and the result is a prefix plus the
						// message.
						if (ex.Response != null) {
							ex.Response.Close();
						}
						lines = new List<string>() {
							ResourceStrings.StringTable.GetString(25828) + ex.Message
						};
					}
				}
				return lines;
			}
			// Reached for any method that matches neither branch.
			return new List<string>();
		}
		/// <summary>
		/// Sends the same two request forms as FetchLines, but makes each framework call through
		/// the object-typed wrappers below and returns the whole reply as one string. An unmatched
		/// method returns null. A WebException raised while getting the reply gives a table prefix
		/// followed by the exception message. In the second branch, headers are added one at a time
		/// as name, separator and value strings.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string ExecuteRequest(object method, object url, object headers, object parameters) {
			// Starts empty, so a branch that reads an empty reply returns an empty string, not
			// null.
			string result = string.Empty;
			if (StringEquals(method, ResourceStrings.StringTable.GetString(25846))) {
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)CreateWebRequest(url);
				SetMethod(request, ResourceStrings.StringTable.GetString(25856));
				SetUserAgent(request, ResourceStrings.StringTable.GetString(25866));
				// GetHeaders returns the request's WebHeaderCollection, and AddHeaders copies
				// every entry of headers into it.
				AddHeaders(GetHeaders(request), headers);
				SetProxy(request, GetSystemProxy());
				try {
					System.Net.WebResponse response = (System.Net.WebResponse)GetWebResponse(request);
					System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
					try {
						// ReadToEnd keeps the reply's line breaks, unlike the line lists built by
						// FetchLines.
						result = (string)ReadAllText(reader);
					}
					finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				}
				catch (System.Net.WebException ex) {
					// The exception's Response property returns the same object on both reads, and
					// that object is disposed to release its connection.
					if (GetErrorResponse(ex) != null) {
						DisposeObject(GetErrorResponse(ex));
					}
					result = (string)ConcatStrings(ResourceStrings.StringTable.GetString(25896), GetExceptionMessage(ex));
				}
			}
			else if (StringEquals(method, ResourceStrings.StringTable.GetString(25914))) {
				System.Text.StringBuilder body = new System.Text.StringBuilder();
				// The key enumerator is driven by hand so the finally below can dispose it when it
				// implements IDisposable, as a foreach loop would.
				System.Collections.IEnumerator keys = (System.Collections.IEnumerator)GetKeysEnumerator(GetKeys(parameters));
				try {
					while (AdvanceEnumerator(keys)) {
						string key = (string)GetCurrent(keys);
						// The builder is empty before the first pair, so the joiner goes only
						// between pairs.
						if (GetBuilderLength(body) > 0) {
							AppendText(body, ResourceStrings.StringTable.GetString(25926));
						}
						// Each pair is the key, a table separator and the value after UrlEncode
						// and one more table replacement, the same as in FetchLines.
						AppendText(body, ConcatThree(key, ResourceStrings.StringTable.GetString(25932), ReplaceText(EncodeValue(GetValueByKey(parameters, key)), ResourceStrings.StringTable.GetString(25938), ResourceStrings.StringTable.GetString(25948))));
					}
				}
				finally {
					// The as cast gives null when the enumerator does not implement IDisposable,
					// and then nothing is disposed.
					System.IDisposable disposable = keys as System.IDisposable;
					if (disposable != null) {
						DisposeObject(disposable);
					}
				}
				System.Net.HttpWebRequest postRequest = (System.Net.HttpWebRequest)CreateWebRequest(url);
				SetMethod(postRequest, ResourceStrings.StringTable.GetString(25954));
				SetUserAgent(postRequest, ResourceStrings.StringTable.GetString(25966));
				System.Collections.IEnumerator headerKeys = (System.Collections.IEnumerator)GetKeysEnumerator(GetKeys(headers));
				try {
					while (AdvanceEnumerator(headerKeys)) {
						string headerName = (string)GetCurrent(headerKeys);
						// Each header reaches AddHeader as a single string, which
						// WebHeaderCollection splits into a name and a value.
						AddHeader(GetHeaders(postRequest), ConcatThree(headerName, ResourceStrings.StringTable.GetString(25996), GetValueByKey(headers, headerName)));
					}
				}
				finally {
					System.IDisposable disposable = headerKeys as System.IDisposable;
					if (disposable != null) {
						DisposeObject(disposable);
					}
				}
				SetContentType(postRequest, ResourceStrings.StringTable.GetString(26004));
				// The UTF-8 byte count becomes ContentLength before the request stream is opened,
				// because HttpWebRequest does not accept a change after that point.
				byte[] data = (byte[])EncodeToBytes(GetUtf8Encoding(), body.ToString());
				SetContentLength(postRequest, data.Length);
				SetProxy(postRequest, GetSystemProxy());
				// Opening the request stream happens outside the try, so a WebException raised
				// while connecting reaches the caller.
				System.IO.Stream requestStream = (System.IO.Stream)OpenRequestStream(postRequest);
				WriteBytes(requestStream, data, 0, data.Length);
				try {
					System.Net.WebResponse response = (System.Net.WebResponse)GetWebResponse(postRequest);
					System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
					try {
						result = (string)ReadAllText(reader);
					}
					finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				}
				catch (System.Net.WebException ex) {
					if (GetErrorResponse(ex) != null) {
						DisposeObject(GetErrorResponse(ex));
					}
					result = (string)ConcatStrings(ResourceStrings.StringTable.GetString(26074), GetExceptionMessage(ex));
				}
			}
			else {
				// An unmatched method returns null without creating a request, while the two
				// matched branches always return a string.
				return null;
			}
			return result;
		}
		/// <summary>
		/// Sends only a form of the second FetchLines branch. Values get UrlEncode and nothing
		/// more, and all headers are copied at once with NameValueCollection.Add. On a WebException
		/// the error line is appended after any lines already read instead of replacing them, so
		/// the list ends with a prefix plus the message.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static List<string> PostFormLines(object url, object headers, object parameters) {
			List<string> lines = new List<string>();
			System.Text.StringBuilder body = new System.Text.StringBuilder();
			foreach (string key in ((System.Collections.Specialized.NameObjectCollectionBase)parameters).Keys) {
				if (body.Length > 0) {
					body.Append(ResourceStrings.StringTable.GetString(26100));
				}
				// Values pass through UrlEncode only, so the extra replacement that FetchLines and
				// ExecuteRequest apply is not made here.
				body.Append(key + ResourceStrings.StringTable.GetString(26106) + UrlEncode(((System.Collections.Specialized.NameValueCollection)parameters)[key]));
			}
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create((string)url);
			request.Method = ResourceStrings.StringTable.GetString(26112);
			request.UserAgent = ResourceStrings.StringTable.GetString(26124);
			// All header entries are copied in one call, and a restricted name makes it throw
			// ArgumentException before any connection is made.
			request.Headers.Add((System.Collections.Specialized.NameValueCollection)headers);
			request.ContentType = ResourceStrings.StringTable.GetString(26154);
			byte[] data = System.Text.Encoding.UTF8.GetBytes(body.ToString());
			// ContentLength is the UTF-8 byte count and is set before the request stream is
			// opened.
			request.ContentLength = data.Length;
			request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
			// GetRequestStream is outside the try, so a WebException raised while connecting
			// reaches the caller.
			System.IO.Stream requestStream = request.GetRequestStream();
			requestStream.Write(data, 0, data.Length);
			try {
				System.Net.WebResponse response = request.GetResponse();
				System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
				try {
					string line;
					// Reads until ReadLine returns null, which checks for end of stream on the
					// read itself.
					while ((line = reader.ReadLine()) != null) {
						lines.Add(line);
					}
				}
				finally {
					if (reader != null) {
						reader.Dispose();
					}
				}
			}
			catch (System.Net.WebException ex) {
				if (ex.Response != null) {
					ex.Response.Close();
				}
				// Add, not a new list: lines read before the failure stay in front of the error
				// line.
				lines.Add(ResourceStrings.StringTable.GetString(26224) + ex.Message);
			}
			return lines;
		}
		/// <summary>
		/// Maps ten HTTP status codes to fixed table texts, and any other code to a table prefix
		/// followed by the decimal code. For example, 418 gives that prefix followed by 418.
		/// FetchCsvRows calls it directly, and UploadBytes reaches it through DescribeStatus.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetStatusDescription(int statusCode) {
			if (statusCode == 200) {
				return ResourceStrings.StringTable.GetString(26242);
			}
			else if (statusCode == 201) {
				return ResourceStrings.StringTable.GetString(26282);
			}
			else if (statusCode == 204) {
				return ResourceStrings.StringTable.GetString(26364);
			}
			else if (statusCode == 400) {
				return ResourceStrings.StringTable.GetString(26472);
			}
			else if (statusCode == 401) {
				return ResourceStrings.StringTable.GetString(26600);
			}
			else if (statusCode == 404) {
				return ResourceStrings.StringTable.GetString(26648);
			}
			else if (statusCode == 406) {
				return ResourceStrings.StringTable.GetString(26680);
			}
			else if (statusCode == 409) {
				return ResourceStrings.StringTable.GetString(26798);
			}
			else if (statusCode == 415) {
				return ResourceStrings.StringTable.GetString(26840);
			}
			else if (statusCode == 500) {
				return ResourceStrings.StringTable.GetString(26964);
			}
			// Codes outside the list, such as 302 or 503, fall through to the prefix plus the
			// number.
			return (string)ConcatStrings(ResourceStrings.StringTable.GetString(27028), statusCode.ToString());
		}
		/// <summary>
		/// Downloads comma-separated text and returns it column by column: each inner list is one
		/// column, with one entry for each row. Quoted fields may contain commas and line breaks,
		/// and doubled quoteText inside them is collapsed to one copy. A status above 204, or a
		/// WebException, makes the result one list holding one list with a single error string. A
		/// first line that is null or empty gives an empty outer list.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static List<List<string>> FetchCsvRows(object url, object headers) {
			List<List<string>> columns = new List<List<string>>();
			int statusCode = 200;
			// error stays null on success, and any text put in it replaces the parsed columns at
			// the end.
			string error = null;
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url.ToString());
			request.UserAgent = ResourceStrings.StringTable.GetString(27062);
			request.Headers.Add((System.Collections.Specialized.NameValueCollection)headers);
			request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
			request.Method = ResourceStrings.StringTable.GetString(27092);
			try {
				System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
				statusCode = (int)response.StatusCode;
				// GetResponse already throws for 4xx and 5xx replies, so this check catches
				// success replies above 204, such as 206, and 3xx replies that were not redirected
				// automatically.
				if (statusCode > 204) {
					error = ResourceStrings.StringTable.GetString(27102) + GetStatusDescription(statusCode);
				}
				else {
					// quote marks the start and end of a quoted field and switches whether
					// delimiters count. quoteText is the table text whose doubled form is
					// collapsed inside quoted fields.
					char quote = '"';
					string quoteText = ResourceStrings.StringTable.GetString(27120);
					// The delimiter is kept as an array and matched one character at a time, so
					// delimiterLength is 1 here.
					char[] delimiter = new char[] {
						','
					};
					int delimiterLength = delimiter.Length;
					// columnCount follows columns.Count, so the code can tell when a row has more
					// fields than any row before it.
					int columnCount = 0;
					System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
					try {
						// lineIndex counts the rows read so far and is the number of nulls a newly
						// created column needs on later rows. pastFirstLine skips that padding on
						// the first row.
						int lineIndex = 0;
						bool pastFirstLine = false;
						string line = reader.ReadLine();
						// An empty or absent first line ends parsing with no columns, and the
						// finally below still disposes the reader.
						if (string.IsNullOrEmpty(line)) {
							return columns;
						}
						char[] chars = line.ToCharArray();
						int length = chars.Length;
						int fieldStart = 0;
						int columnIndex = 0;
						// outsideQuotes is not reset between rows; the quoted-field branches set
						// it back to true when they close a field.
						bool outsideQuotes = true;
						// Keeps looping until ReadLine has returned null, so the last line is
						// processed too. Peek is not used, since it returns -1 whenever the data
						// received so far is used up, before the stream ends.
						while (line != null) {
							// length is read again on every test. When a quoted field continues
							// onto the next line and chars grows below, the loop goes on over the
							// new characters.
							for (int i = 0; i < length; i++) {
								// Each quote flips the state, so a doubled quote inside a quoted
								// field flips it twice and leaves it as it was.
								if (chars[i] == quote) {
									outsideQuotes = !outsideQuotes;
								}
								int matched = 0;
								// Matching runs only outside quotes. With the one-character
								// delimiter the inner loop runs once and completes a field at each
								// comma.
								while (outsideQuotes && matched < delimiterLength && chars[i + matched] == delimiter[matched]) {
									matched++;
									if (matched == delimiterLength) {
										// When a row has more fields than any earlier row, the
										// missing columns are created here, one per pass of the
										// loop.
										while (columnIndex >= columnCount) {
											List<string> newColumn = new List<string>();
											columns.Add(newColumn);
											columnCount++;
											if (pastFirstLine) {
												// On rows after the first, a newly created column is
												// padded with lineIndex nulls. For example, a column
												// that first appears on the row with lineIndex 3 gets
												// 3 placeholder nulls, one for each row before it.
												for (int k = 0; k < lineIndex; k++) {
													columns[columnIndex].Add(null);
												}
											}
										}
										// i > fieldStart means the field has at least one
										// character. An empty field, such as the middle one in
										// a,,b, is stored as null.
										if (i > fieldStart) {
											// A field that starts and ends with the quote
											// character loses both quotes. For "a,b" with its
											// quotes, fieldStart is 0 and i is 5, so the copy
											// starts at 1 with length 5 - 0 - 2 = 3 and gives a,b.
											if (chars[fieldStart] == quote && chars[i - 1] == quote) {
												string field = new string(chars, fieldStart + 1, i - fieldStart - 2).Replace(quoteText + quoteText, quoteText);
												columns[columnIndex].Add(field);
												// outsideQuotes is forced back to true so the next
												// field on the row starts outside quotes.
												outsideQuotes = true;
											}
											else {
												columns[columnIndex].Add(new string(chars, fieldStart, i - fieldStart));
											}
										}
										else {
											columns[columnIndex].Add(null);
										}
										columnIndex++;
										// i moves to the delimiter's last character and fieldStart
										// to the character after it. With a one-character
										// delimiter i stays where it is, and the for loop's i++
										// steps past it.
										i = i + delimiterLength - 1;
										fieldStart = i + 1;
									}
								}
								// The last character of the current text closes the final field of
								// the row, which has no delimiter after it.
								if (i + 1 == length) {
									while (columnIndex >= columnCount) {
										List<string> newColumn = new List<string>();
										columns.Add(newColumn);
										columnCount++;
										if (pastFirstLine) {
											for (int k = 0; k < lineIndex; k++) {
												columns[columnIndex].Add(null);
											}
										}
									}
									// The field is complete unless it starts with a quote and the
									// text does not end with one. For a,b, the comma at index 3
									// sets fieldStart to 4, which equals length, so the final
									// field is stored as null. For a,b the final field is the
									// single character b.
									if (fieldStart + 1 >= length || chars[fieldStart] != quote || (chars[fieldStart] == quote && chars[length - 1] == quote)) {
										if (fieldStart + 1 > length || (fieldStart + 1 == length && chars[fieldStart] == quote)) {
											// An empty field after a trailing delimiter, or a lone
											// quote, is stored as null. A single trailing character
											// is stored as it is.
											columns[columnIndex].Add(null);
										}
										else if (chars[fieldStart] != quote) {
											// A plain final field runs from fieldStart to the end
											// of the text.
											columns[columnIndex].Add(new string(chars, fieldStart, length - fieldStart));
										}
										else {
											// A quoted final field drops its first and last
											// characters and collapses doubled quoteText, as in
											// the delimiter case.
											string field = new string(chars, fieldStart + 1, length - fieldStart - 2).Replace(quoteText + quoteText, quoteText);
											columns[columnIndex].Add(field);
											outsideQuotes = true;
										}
									}
									else {
										// An opening quote with no closing one at the end of the
										// line means the field continues. The next line is joined
										// with Environment.NewLine, and the for loop carries on
										// over the longer text. For the line x,"p followed by the
										// line q", the second field becomes p, a line break, then
										// q.
										string nextLine = reader.ReadLine();
										// When no lines are left, the for loop stops and the open
										// field is not stored. The ReadLine below then returns
										// null and ends the outer loop.
										if (nextLine == null) {
											break;
										}
										line += System.Environment.NewLine + nextLine;
										chars = line.ToCharArray();
										length = chars.Length;
									}
								}
							}
							// An empty line adds no entry to any column but still counts in
							// lineIndex. At the end of the stream chars becomes null, and length 0
							// keeps the for loop from reading it.
							line = reader.ReadLine();
							if (line != null) {
								chars = line.ToCharArray();
								length = chars.Length;
							}
							else {
								chars = null;
								length = 0;
							}
							fieldStart = 0;
							columnIndex = 0;
							lineIndex++;
							pastFirstLine = true;
						}
					}
					finally {
						if (reader != null) {
							reader.Dispose();
						}
					}
				}
			}
			catch (System.Net.WebException ex) {
				// The as cast gives null when the failure produced no HTTP reply, as with a name
				// lookup or timeout error, and then the exception message is used instead.
				System.Net.HttpWebResponse errorResponse = ex.Response as System.Net.HttpWebResponse;
				if (errorResponse != null) {
					statusCode = (int)errorResponse.StatusCode;
					error = ResourceStrings.StringTable.GetString(27126) + GetStatusDescription(statusCode);
					// The error reply is closed so that its connection is released.
					errorResponse.Close();
				}
				else {
					error = ResourceStrings.StringTable.GetString(27126) + ex.Message;
				}
			}
			// A non-empty error replaces the result with one column that holds one entry, so
			// callers find the message where the first cell would be.
			if (string.IsNullOrEmpty(error)) {
				return columns;
			}
			List<string> errorRow = new List<string>() {
				error
			};
			List<List<string>> errorRows = new List<List<string>>() {
				errorRow
			};
			return errorRows;
		}
		/// <summary>
		/// Sends one of four request kinds, chosen by matching method against table strings. The
		/// first and fourth send no body. The second and third send body as UTF-8 with a table
		/// content type and a 60-second timeout. User agent, headers and proxy are set once, before
		/// the branch. A success status above 204 returns a table prefix plus
		/// GetStatusDescription's text; otherwise the whole reply is read. An unmatched method
		/// returns a fixed table text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string UploadBytes(object method, object url, object headers, object body) {
			string result = string.Empty;
			int statusCode = 200;
			// url.ToString() accepts any object, such as a Uri, where the other request methods
			// cast url to string.
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)CreateWebRequest(url.ToString());
			SetUserAgent(request, ResourceStrings.StringTable.GetString(27144));
			AddHeaders(GetHeaders(request), headers);
			SetProxy(request, GetSystemProxy());
			if (StringEquals(method, ResourceStrings.StringTable.GetString(27174))) {
				SetMethod(request, ResourceStrings.StringTable.GetString(27184));
				try {
					System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)GetWebResponse(request);
					statusCode = (int)GetStatusCode(response);
					// Replies from 205 to 299, and 3xx replies that were not redirected, return
					// the status text without reading the body.
					if (statusCode > 204) {
						return (string)ConcatStrings(ResourceStrings.StringTable.GetString(27194), DescribeStatus(statusCode));
					}
					System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
					try {
						result = (string)ReadAllText(reader);
					}
					finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				}
				catch (System.Net.WebException ex) {
					// In this branch only, an error reply turns into the description of its status
					// code. Without a reply, the text falls back to the exception message.
					System.Net.HttpWebResponse errorResponse = (System.Net.HttpWebResponse)GetErrorResponse(ex);
					if (errorResponse != null) {
						statusCode = (int)GetStatusCode(errorResponse);
						result = (string)ConcatStrings(ResourceStrings.StringTable.GetString(27212), DescribeStatus(statusCode));
						// The error reply is closed so that its connection is released.
						DisposeObject(errorResponse);
					}
					else {
						result = (string)ConcatStrings(ResourceStrings.StringTable.GetString(27212), GetExceptionMessage(ex));
					}
				}
				return result;
			}
			else if (StringEquals(method, ResourceStrings.StringTable.GetString(27230))) {
				SetMethod(request, ResourceStrings.StringTable.GetString(27240));
				SetContentType(request, ResourceStrings.StringTable.GetString(27250));
				// Timeout is in milliseconds, so 60000 is 60 seconds. It covers both
				// GetRequestStream and GetResponse.
				SetTimeout(request, 60000);
				// body.ToString() lets callers pass any object, and its text is sent as UTF-8.
				byte[] data = (byte[])EncodeToBytes(GetUtf8Encoding(), body.ToString());
				SetContentLength(request, data.Length);
				try {
					// In the body branches the request stream is opened inside the try, so a
					// connection failure becomes a returned message instead of an exception.
					System.IO.Stream requestStream = (System.IO.Stream)OpenRequestStream(request);
					WriteBytes(requestStream, data, 0, data.Length);
					System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)GetWebResponse(request);
					statusCode = (int)GetStatusCode(response);
					if (statusCode > 204) {
						return (string)ConcatStrings(ResourceStrings.StringTable.GetString(27286), DescribeStatus(statusCode));
					}
					System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
					try {
						result = (string)ReadAllText(reader);
					}
					finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				}
				catch (System.Net.WebException ex) {
					if (GetErrorResponse(ex) != null) {
						DisposeObject(GetErrorResponse(ex));
					}
					// Errors in the body branches wrap the exception message between a table
					// prefix and a table suffix.
					result = (string)ConcatThree(ResourceStrings.StringTable.GetString(27304), GetExceptionMessage(ex), ResourceStrings.StringTable.GetString(27328));
				}
				return result;
			}
			else if (StringEquals(method, ResourceStrings.StringTable.GetString(27336))) {
				SetMethod(request, ResourceStrings.StringTable.GetString(27348));
				SetContentType(request, ResourceStrings.StringTable.GetString(27360));
				SetTimeout(request, 60000);
				byte[] data = (byte[])EncodeToBytes(GetUtf8Encoding(), body.ToString());
				SetContentLength(request, data.Length);
				try {
					System.IO.Stream requestStream = (System.IO.Stream)OpenRequestStream(request);
					WriteBytes(requestStream, data, 0, data.Length);
					System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)GetWebResponse(request);
					statusCode = (int)GetStatusCode(response);
					if (statusCode > 204) {
						return (string)ConcatStrings(ResourceStrings.StringTable.GetString(27396), DescribeStatus(statusCode));
					}
					System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
					try {
						result = (string)ReadAllText(reader);
					}
					finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				}
				catch (System.Net.WebException ex) {
					if (GetErrorResponse(ex) != null) {
						DisposeObject(GetErrorResponse(ex));
					}
					result = (string)ConcatThree(ResourceStrings.StringTable.GetString(27414), GetExceptionMessage(ex), ResourceStrings.StringTable.GetString(27438));
				}
				return result;
			}
			else if (StringEquals(method, ResourceStrings.StringTable.GetString(27446))) {
				SetMethod(request, ResourceStrings.StringTable.GetString(27462));
				try {
					System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)GetWebResponse(request);
					statusCode = (int)GetStatusCode(response);
					if (statusCode > 204) {
						return (string)ConcatStrings(ResourceStrings.StringTable.GetString(27478), DescribeStatus(statusCode));
					}
					System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
					try {
						result = (string)ReadAllText(reader);
					}
					finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				}
				catch (System.Net.WebException ex) {
					if (GetErrorResponse(ex) != null) {
						DisposeObject(GetErrorResponse(ex));
					}
					result = (string)ConcatStrings(ResourceStrings.StringTable.GetString(27496), GetExceptionMessage(ex));
				}
				return result;
			}
			// Reached when method matches none of the four table strings. The request object was
			// created and configured, but it is never sent.
			return ResourceStrings.StringTable.GetString(27514);
		}
		/// <summary>
		/// Sends body with one fixed table method and content type, and returns the whole reply
		/// text. Unlike UploadBytes, it does not look at the status code, so any reply that
		/// GetResponse does not throw on is returned unchanged. A WebException gives a prefix, the
		/// message and a suffix.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string UploadBytesSimple(object url, object headers, object body) {
			string result = string.Empty;
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)CreateWebRequest(url);
			SetMethod(request, ResourceStrings.StringTable.GetString(27564));
			SetUserAgent(request, ResourceStrings.StringTable.GetString(27576));
			AddHeaders(GetHeaders(request), headers);
			SetContentType(request, ResourceStrings.StringTable.GetString(27606));
			SetTimeout(request, 60000);
			byte[] data = (byte[])EncodeToBytes(GetUtf8Encoding(), body.ToString());
			SetContentLength(request, data.Length);
			SetProxy(request, GetSystemProxy());
			try {
				// Opening the request stream inside the try means a connection failure is also
				// returned as text.
				System.IO.Stream requestStream = (System.IO.Stream)OpenRequestStream(request);
				WriteBytes(requestStream, data, 0, data.Length);
				System.Net.WebResponse response = (System.Net.WebResponse)GetWebResponse(request);
				System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenResponseStream(response));
				try {
					result = (string)ReadAllText(reader);
				}
				finally {
					if (reader != null) {
						DisposeObject(reader);
					}
				}
			}
			catch (System.Net.WebException ex) {
				if (GetErrorResponse(ex) != null) {
					DisposeObject(GetErrorResponse(ex));
				}
				result = (string)ConcatThree(ResourceStrings.StringTable.GetString(27642), GetExceptionMessage(ex), ResourceStrings.StringTable.GetString(27666));
			}
			return result;
		}
		/// <summary>
		/// Percent-encodes a value with Uri.EscapeDataString, then rewrites the result with one
		/// regex pass and seven plain replacements taken from the table. A null or empty value
		/// returns an empty string. value must be a string, because any other type throws
		/// InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string UrlEncode(object value) {
			if (IsEmptyString(value)) {
				return string.Empty;
			}
			// EscapeDataString writes reserved and non-ASCII characters as %XX of their UTF-8
			// bytes, so a space becomes %20 and é becomes %C3%A9.
			value = EscapeData(value);
			// Each match of the table pattern is replaced by the same text in upper case. The
			// lambda receives the whole match, not a group.
			value = RegexReplace(value, ResourceStrings.StringTable.GetString(27674), new System.Text.RegularExpressions.MatchEvaluator((match) => (string)ToUpperString(GetCaptureValue(match))));
			// The six replacements are nested, so the innermost runs first and each one works on
			// the output of the one before.
			value = ReplaceText(ReplaceText(ReplaceText(ReplaceText(ReplaceText(ReplaceText(value, ResourceStrings.StringTable.GetString(27716), ResourceStrings.StringTable.GetString(27722)), ResourceStrings.StringTable.GetString(27732), ResourceStrings.StringTable.GetString(27738)), ResourceStrings.StringTable.GetString(27748), ResourceStrings.StringTable.GetString(27754)), ResourceStrings.StringTable.GetString(27764), ResourceStrings.StringTable.GetString(27770)), ResourceStrings.StringTable.GetString(27780), ResourceStrings.StringTable.GetString(27786)), ResourceStrings.StringTable.GetString(27796), ResourceStrings.StringTable.GetString(27802));
			// One more replacement runs last, on the result of all the others.
			value = ReplaceText(value, ResourceStrings.StringTable.GetString(27812), ResourceStrings.StringTable.GetString(27822));
			return (string)value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string UrlDecode(object str) {
			return (string)DecodeWithEncoding(str, GetUtf8Encoding());
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string UrlDecodeWithEncoding(object text, object encoding) {
			if (text == null) {
				return null;
			}
			// Text without % or + needs no decoding and is returned as the same string, which
			// skips the byte round trip.
			if (IndexOfChar(text, '%') == -1 && IndexOfChar(text, '+') == -1) {
				return (string)text;
			}
			if (encoding == null) {
				// A null encoding falls back to UTF-8.
				encoding = GetUtf8Encoding();
			}
			long length = GetStringLength(text);
			System.Collections.ArrayList buffer = new System.Collections.ArrayList();
			for (int i = 0; i < length; i++) {
				char ch = GetCharAt(text, i);
				// A % starts an escape only when at least two characters follow it and the next
				// one is not another %. For %%41, the first % is kept as a literal and the rest
				// decodes, giving %A.
				if (ch == '%' && i + 2 < length && GetCharAt(text, i + 1) != '%') {
					int value;
					// %u needs four more hex digits, so i + 5 must fall inside the text. On
					// success, i skips the u and the four digits, six characters in all counting
					// the %.
					if (GetCharAt(text, i + 1) == 'u' && i + 5 < length) {
						value = ParseHexAt(text, i + 2, 4);
						// ParseHexAt returns -1 for any character that is not a hex digit. Then
						// only the % is kept, and the characters after it are read as ordinary
						// text.
						if (value == -1) {
							AppendChar(buffer, '%', encoding);
						} else {
							AppendChar(buffer, (char)value, encoding);
							i += 5;
						}
					} else if ((value = ParseHexAt(text, i + 1, 2)) == -1) {
						AppendChar(buffer, '%', encoding);
					} else {
						AppendChar(buffer, (char)value, encoding);
						// i skips the two digits, and the for loop's i++ then moves past the last
						// one.
						i += 2;
					}
				} else if (ch == '+') {
					// A + stands for a space, as in form-encoded text.
					AppendChar(buffer, ' ', encoding);
				} else {
					// A literal character is encoded with encoding, so an accented letter gives
					// its whole byte sequence and not one raw byte.
					buffer.AddRange((byte[])EncodeChars(encoding, new char[] {
						ch
					}));
				}
			}
			// ToArray with typeof(byte) unboxes each entry into a byte[], and only bytes are ever
			// added to buffer.
			byte[] bytes = (byte[])ToTypedArray(buffer, ResolveType(typeof(byte).TypeHandle));
			// The whole byte sequence is decoded at once, so several escapes that together form
			// one sequence, such as %C3%A9 under UTF-8, decode to one character.
			return (string)DecodeBytes(encoding, bytes);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void AppendCharBytes(object buf, char ch, object encoding) {
			if (ch <= 255) {
				AddItem(buf, (byte)ch);
			} else {
				byte[] encoded = (byte[])EncodeChars(encoding, new char[] {
					ch
				});
				for (int i = 0; i < encoded.Length; i++) {
					byte b = encoded[i];
					AddItem(buf, b);
				}
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static int ParseHex(object str, int offset, int count) {
			int value, end, i;
			char ch;
			int digit;
			value = 0;
			end = count + offset;
			for (i = offset; i < end; i++) {
				ch = GetCharAt(str, i);
				// Characters above 127 are rejected before the cast to byte, because the cast
				// drops their high bits and could turn one into a digit; for example, 0x130 would
				// become 0x30.
				if (ch > 127) {
					return -1;
				}
				digit = HexValueOfByte((byte)ch);
				if (digit == -1) {
					return -1;
				}
				value = (value << 4) + digit;
			}
			return value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static int HexDigitValue(byte b) {
			char c = (char)b;
			if (c >= '0' && c <= '9') {
				return c - 48;
			}
			if (c >= 'a' && c <= 'f') {
				return c - 97 + 10;
			}
			if (c >= 'A' && c <= 'F') {
				return c - 65 + 10;
			}
			return -1;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string FindFirstGroup(object name, object text) {
			System.Text.RegularExpressions.Match match = (System.Text.RegularExpressions.Match)RegexMatch(text, FormatString(ResourceStrings.StringTable.GetString(27828), name));
			if (!IsSuccess(match)) {
				return string.Empty;
			}
			// If the pattern has no group with that name, the GroupCollection indexer returns a
			// failed group whose value is empty.
			return (string)GetCaptureValue(GetGroupByName(GetGroups(match), ResourceStrings.StringTable.GetString(27870)));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string FindJsonValue(object key, object json) {
			JsonDecoder context = new JsonDecoder();
			object[,] pairs = (object[,])JsonDecodeCall(context, json, "", key);
			if (pairs != null && GetArrayLength(pairs, 0) == 2) {
				for (int i = 0; i < GetArrayLength(pairs, 1); i++) {
					if (StringEquals(GetArrayElement(pairs, 0, i).ToString(), key)) {
						return GetArrayElement(pairs, 1, i).ToString();
					}
				}
			}
			return null;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object left, object right) {
			// Casts both sides to string and compares them with ==, which is ordinal and
			// case-sensitive. Two nulls compare equal, and an argument that is not a string throws
			// InvalidCastException.
			return (string)left == (string)right;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateWebRequest(object url) {
			return System.Net.WebRequest.Create((string)url);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetMethod(object request, object method) {
			((System.Net.WebRequest)request).Method = (string)method;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUserAgent(object request, object userAgent) {
			((System.Net.HttpWebRequest)request).UserAgent = (string)userAgent;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetHeaders(object request) {
			return ((System.Net.WebRequest)request).Headers;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddHeaders(object target, object source) {
			((System.Collections.Specialized.NameValueCollection)target).Add((System.Collections.Specialized.NameValueCollection)source);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSystemProxy() {
			return System.Net.WebRequest.GetSystemWebProxy();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetProxy(object request, object proxy) {
			((System.Net.WebRequest)request).Proxy = (System.Net.IWebProxy)proxy;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetWebResponse(object request) {
			return ((System.Net.WebRequest)request).GetResponse();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object OpenResponseStream(object response) {
			return ((System.Net.WebResponse)response).GetResponseStream();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadAllText(object reader) {
			return ((System.IO.TextReader)reader).ReadToEnd();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object disposable) {
			((System.IDisposable)disposable).Dispose();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception) {
			return ((System.Exception)exception).Message;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second) {
			return (string)first + (string)second;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetKeys(object collection) {
			return ((System.Collections.Specialized.NameObjectCollectionBase)collection).Keys;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetKeysEnumerator(object keys) {
			return ((System.Collections.Specialized.NameObjectCollectionBase.KeysCollection)keys).GetEnumerator();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCurrent(object enumerator) {
			return ((System.Collections.IEnumerator)enumerator).Current;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetBuilderLength(object builder) {
			return ((System.Text.StringBuilder)builder).Length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object AppendText(object builder, object text) {
			return ((System.Text.StringBuilder)builder).Append((string)text);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetValueByKey(object collection, object key) {
			return ((System.Collections.Specialized.NameValueCollection)collection)[(string)key];
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object EncodeValue(object value) {
			return UrlEncode(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object text, object oldValue, object newValue) {
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatThree(object first, object second, object third) {
			return (string)first + (string)second + (string)third;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool AdvanceEnumerator(object enumerator) {
			return ((System.Collections.IEnumerator)enumerator).MoveNext();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddHeader(object headers, object header) {
			((System.Net.WebHeaderCollection)headers).Add((string)header);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetContentType(object request, object contentType) {
			((System.Net.WebRequest)request).ContentType = (string)contentType;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetUtf8Encoding() {
			return System.Text.Encoding.UTF8;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object EncodeToBytes(object encoding, object text) {
			return ((System.Text.Encoding)encoding).GetBytes((string)text);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetContentLength(object request, long length) {
			((System.Net.WebRequest)request).ContentLength = length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object OpenRequestStream(object request) {
			return ((System.Net.WebRequest)request).GetRequestStream();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteBytes(object stream, object buffer, int offset, int count) {
			((System.IO.Stream)stream).Write((byte[])buffer, offset, count);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetErrorResponse(object exception) {
			return ((System.Net.WebException)exception).Response;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetResponseHeaders(object response) {
			return ((System.Net.WebResponse)response).Headers;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetKeyAt(object keys, int index) {
			return ((System.Collections.Specialized.NameObjectCollectionBase.KeysCollection)keys)[index];
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetValueAt(object collection, int index) {
			return ((System.Collections.Specialized.NameValueCollection)collection)[index];
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetCount(object collection) {
			return ((System.Collections.Specialized.NameObjectCollectionBase)collection).Count;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Net.HttpStatusCode GetStatusCode(object response) {
			return ((System.Net.HttpWebResponse)response).StatusCode;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object DescribeStatus(int statusCode) {
			return GetStatusDescription(statusCode);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetTimeout(object request, int timeout) {
			((System.Net.WebRequest)request).Timeout = timeout;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsEmptyString(object text) {
			return string.IsNullOrEmpty((string)text);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object EscapeData(object text) {
			return System.Uri.EscapeDataString((string)text);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object RegexReplace(object input, object pattern, object evaluator) {
			return System.Text.RegularExpressions.Regex.Replace((string)input, (string)pattern, (System.Text.RegularExpressions.MatchEvaluator)evaluator);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object DecodeWithEncoding(object text, object encoding) {
			return UrlDecodeWithEncoding(text, encoding);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int IndexOfChar(object text, char ch) {
			return ((string)text).IndexOf(ch);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object text) {
			return ((string)text).Length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static char GetCharAt(object text, int index) {
			return ((string)text)[index];
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int ParseHexAt(object text, int offset, int count) {
			return ParseHex(text, offset, count);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AppendChar(object buffer, char ch, object encoding) {
			AppendCharBytes(buffer, ch, encoding);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Type ResolveType(System.RuntimeTypeHandle handle) {
			return System.Type.GetTypeFromHandle(handle);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToTypedArray(object list, System.Type elementType) {
			return ((System.Collections.ArrayList)list).ToArray(elementType);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object DecodeBytes(object encoding, object bytes) {
			return ((System.Text.Encoding)encoding).GetString((byte[])bytes);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object EncodeChars(object encoding, object chars) {
			return ((System.Text.Encoding)encoding).GetBytes((char[])chars);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int AddItem(object list, object item) {
			return ((System.Collections.IList)list).Add(item);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int HexValueOfByte(byte b) {
			return HexDigitValue(b);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object FormatString(object format, object arg) {
			return string.Format((string)format, arg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object RegexMatch(object input, object pattern) {
			return System.Text.RegularExpressions.Regex.Match((string)input, (string)pattern);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsSuccess(object group) {
			return ((System.Text.RegularExpressions.Group)group).Success;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetGroups(object match) {
			return ((System.Text.RegularExpressions.Match)match).Groups;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetGroupByName(object groups, object name) {
			return ((System.Text.RegularExpressions.GroupCollection)groups)[(string)name];
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCaptureValue(object capture) {
			return ((System.Text.RegularExpressions.Capture)capture).Value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object JsonDecodeCall(object context, object json, object path, object key) {
			return ((JsonDecoder)context).JsonDecode((string)json, (string)path, (string)key);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetArrayLength(object array, int dimension) {
			return ((System.Array)array).GetLength(dimension);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetArrayElement(object array, int row, int column) {
			return ((System.Array)array).GetValue(row, column);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToUpperString(object text) {
			return ((string)text).ToUpper();
		}
	}
}
