/*
 * Reads and writes the system clipboard: Unicode text plus HTML in the CF_HTML header format, raw
 * data objects for save and restore, and the Link and Csv formats that carry an Excel selection.
 * SetData, GetData, GetDataObject and SetDataObject run their work through the synchronization
 * context service's Invoke, while TryGetExcelData runs on the caller's thread. Every read starts
 * with TryGetDataObject, which retries on ExternalException, and then uses TryReadString or
 * TryGetCsvData per format. HTML is wrapped with UTF-8 byte offsets by ToClipboardHtml and
 * unwrapped with those same offsets by FromClipboardHtml.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services
{
    internal class ClipboardService : IClipboardService
    {
        /// <summary>
        /// A link counts as an Excel link only if its text begins with this prefix, the word
        /// followed by a NUL character.
        /// </summary>
        private const string LinkExcelPrefix = "Excel\0";

        private readonly ISynchronizationContextService _synchronizationContextService;
        private readonly IClipboardWrapper _clipboardWrapper;
        /// <summary>
        /// Matches a CF_HTML header with the five keys in this order; Singleline lets .+ run across
        /// the CRLFs between them.
        /// </summary>
        private static readonly Regex s_htmlClipboardRegex = new Regex("Version:.+StartHTML:.+EndHTML:.+StartFragment:.+EndFragment:", RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Captures the decimal offset after the key; FromClipboardHtml treats it as a UTF-8 byte
        /// position in the whole string.
        /// </summary>
        private static readonly Regex s_startFragmentRegex = new Regex(@"StartFragment:(?<value>\d+)", RegexOptions.Compiled);
        private static readonly Regex s_endFragmentRegex = new Regex(@"EndFragment:(?<value>\d+)", RegexOptions.Compiled);
        private readonly ITaggedLogger _logger;
        /// <summary>
        /// These formats are looked up by Name only, in TryReadString and TryGetCsvData.
        /// </summary>
        private static readonly DataFormat s_dataFormatLink = new DataFormat("Link", 50372);
        private static readonly DataFormat s_dataFormatLinkSource = new DataFormat("LinkSource", 49165);
        private static readonly DataFormat s_dataFormatCsv = new DataFormat("Csv", 50019);

        public ClipboardService(ISynchronizationContextService synchronizationContextService, ITaggedLoggerFactory factory, IClipboardWrapper clipboardWrapper)
        {
            _synchronizationContextService = synchronizationContextService;
            _logger = factory.Create<ClipboardService>();
            _clipboardWrapper = clipboardWrapper;
        }

        public void SetData(ClipboardData data)
        {
            _synchronizationContextService.Invoke(() =>
            {
                // Unicode text is always set, as an empty string when Text is null, so the data
                // object always has a text format.
                var dataObject = new DataObject(DataFormats.UnicodeText, data.Text ?? string.Empty);

                // HTML is added only when present, wrapped in the header built by ToClipboardHtml.
                if (!data.Html.IsNullOrEmpty())
                    dataObject.SetText(ToClipboardHtml(data.Html), TextDataFormat.Html);

                _clipboardWrapper.SetDataObject(dataObject);
            });
        }

        public ClipboardData GetData()
        {
            return _synchronizationContextService.Invoke(() =>
            {
                if (TryGetDataObject(out var data))
                {
                    // Each format is read on its own; a missing or unreadable format leaves its
                    // value null, which becomes an empty string below.
                    _ = TryReadString(data, DataFormats.GetDataFormat(DataFormats.UnicodeText), out var text);
                    _ = TryReadString(data, DataFormats.GetDataFormat(DataFormats.Html), out var html);
                    // Html is unwrapped from the CF_HTML header, so clipboard HTML without a valid
                    // header yields an empty Html rather than the raw text.
                    return new ClipboardData
                    {
                        Text = text ?? string.Empty,
                        Html = FromClipboardHtml(html ?? string.Empty)
                    };
                }

                // Returned when the clipboard could not be read after all retries.
                return default;
            });
        }

        /// <summary>
        /// Returns the raw data object, or null when reading fails, so ClipboardScope can later
        /// restore exactly what was there.
        /// </summary>
        public object GetDataObject()
        {
            return _synchronizationContextService.Invoke(() =>
            {
                if (!TryGetDataObject(out var data))
                    return null;

                return data;
            });
        }

        /// <summary>
        /// Writes back an object obtained from GetDataObject, as ClipboardScope.Dispose does.
        /// </summary>
        public void SetDataObject(object data)
        {
            _synchronizationContextService.Invoke(() =>
            {
                _clipboardWrapper.SetDataObject(data);
            });
        }

        /// <summary>
        /// Returns true once a Link string parses as an Excel address; CSV is read afterwards as an
        /// extra, so true may come with csvData still null.
        /// </summary>
        public bool TryGetExcelData(out ExcelLinkAddress address, out CsvData csvData)
        {
            address = null;
            csvData = null;

            _logger.Info?.Write((string)$"TryGetExcelData ::: try read Link");
            if (!TryGetDataObject(out var dataObject) || !TryReadString(dataObject, s_dataFormatLink, out var link))
            {
                _logger.Info?.Write("TryGetExcelData ::: Link data not present in Clipboard");
                return false;
            }

            if (!TryCreateExcelLinkAddress(link, out address))
            {
                _logger.Info?.Write($"TryGetExcelData ::: FAILED to parse link: {link}");
                return false;
            }

            _logger.Info?.Write($"TryGetExcelData ::: OK link: {link} parsed as {address}");

            TryGetCsvData(dataObject, out csvData); //retrival could fail
            return true;
        }

        /// <summary>
        /// Makes up to 6 attempts and catches only ExternalException, so other exceptions
        /// propagate; on failure dataObject stays null.
        /// </summary>
        private bool TryGetDataObject(out IDataObject dataObject)
        {
            dataObject = null;

            for (int i = 0; i < 6; i++)
            {
                try
                {
                    dataObject = (IDataObject)_clipboardWrapper.GetDataObject();
                    return true;
                }
                catch (ExternalException e)
                {
                    _logger.Exception(e);
                    // Sleeps 33 ms between attempts, but not after the sixth failure.
                    if (i == 5)
                        break;
                    Thread.Sleep(33);
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the format is present and its data is a string or a MemoryStream; any
        /// other payload type, or any exception, gives false with value null.
        /// </summary>
        private bool TryReadString(IDataObject dataObject, DataFormat format, out string value)
        {
            value = null;
            try
            {
                if (!dataObject.GetDataPresent(format.Name))
                    return false;

                var data = dataObject.GetData(format.Name);

                if (data is string text)
                {
                    value = text;
                }
                else if (data is MemoryStream stream)
                {
                    // Stream payloads are decoded as UTF-8.
                    value = Encoding.UTF8.GetString(stream.ReadToEnd(1024));
                }
                return value != null;
            }
            catch (Exception e)
            {
                _logger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Accepts the Csv format only as a MemoryStream, parsed with a comma separator; exceptions
        /// are logged and reported as false.
        /// </summary>
        private bool TryGetCsvData(IDataObject dataObject, out CsvData csvData)
        {
            _logger.Info?.Write((string)$"TryGetCsvData ::: try read Csv");

            csvData = null;

            try
            {
                if (!dataObject.GetDataPresent(s_dataFormatCsv.Name))
                {
                    _logger.Info?.Write((string)$"TryGetCsvData ::: Csv data not present in Clipboard");
                    return false;
                }

                var data = dataObject.GetData(s_dataFormatCsv.Name);

                if (data is not MemoryStream stream)
                {
                    _logger.Info?.Write((string)$"TryGetCsvData ::: Csv data is not MemoryStream; it is {data?.GetType()}");
                    return false;
                }

                csvData = CsvData.ReadFromStream(stream, ",");
                var lines = csvData.Lines;
                // The column count comes from the first line only, and is 0 when there are no
                // lines.
                _logger.Info?.Write((string)$"TryGetCsvData ::: OK - Lines: {lines.Length}, Columns={lines.FirstOrDefault()?.Length ?? 0}");

                return true;
            }
            catch (Exception e)
            {
                _logger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Example: "Excel\0[Book1.xlsx]Sheet1\0R1C1:R2C2" has its last ']' at 17 and last NUL at
        /// 24, so the path substring is "[Book1.xlsx" (cleaned to "Book1.xlsx"), the sheet is
        /// "Sheet1", and the selection is "R1C1:R2C2".
        /// </summary>
        private static bool TryCreateExcelLinkAddress(string link, out ExcelLinkAddress linkAddress)
        {
            linkAddress = null;

            // Trailing NULs are trimmed first, so the last NUL found below is the one before the
            // selection address.
            if (link?.TrimEnd('\0') is not { Length: > 0 } trimmed || !trimmed.StartsWith(LinkExcelPrefix))
            {
                // string does not makes a proper excel link
                return false;
            }

            // Link in excel has the following format:
            // Excel\0[{WorkbookPath}]{SheetName}\0{SelectionAddress}
            var indexOfLastBracket = trimmed.LastIndexOf(']');
            var indexOfLastNull = trimmed.LastIndexOf('\0');

            // The bracket must come before that NUL, or the sheet-name length computed below would
            // be negative.
            if (indexOfLastBracket == -1 || indexOfLastNull == -1 || indexOfLastBracket >= indexOfLastNull)
            {
                // string does not matches the expected format.
                return false;
            }

            // The path substring stops before the closing ']' but still holds the '[' that opens
            // the workbook name, which CleanupFilePath removes.
            var filePath = CleanupFilePath(trimmed.Substring(LinkExcelPrefix.Length, indexOfLastBracket - LinkExcelPrefix.Length));
            var sheetName = trimmed.Substring(indexOfLastBracket + 1, indexOfLastNull - indexOfLastBracket - 1);
            var sheetRange = trimmed.Substring(indexOfLastNull + 1, trimmed.Length - indexOfLastNull - 1);

            linkAddress = new ExcelLinkAddress(filePath, sheetName, sheetRange);
            return true;
        }

        /// <summary>
        /// Drops a '[' directly after the last backslash (at index 0 when there is no backslash)
        /// and a ']' as the final character; other brackets stay. Example: "C:\Dir\[Book1.xlsx"
        /// becomes "C:\Dir\Book1.xlsx".
        /// </summary>
        private static string CleanupFilePath(string filePath)
        {
            var lastIndexOfBackslash = filePath.LastIndexOf('\\');
            var stringBuilder = new StringBuilder(filePath.Length);
            for (var i = 0; i < filePath.Length; i++)
            {
                var charInFilePath = filePath[i];
                if (i == (lastIndexOfBackslash + 1) && charInFilePath == '[') continue;
                if (i == (filePath.Length - 1) && charInFilePath == ']') continue;

                stringBuilder.Append(filePath[i]);
            }

            return stringBuilder.ToString();
        }

        private string FromClipboardHtml(string clipboardHtml)
        {
            // Reference: https://docs.microsoft.com/en-us/dotnet/desktop/winforms/advanced/how-to-set-and-retrieve-html-data-on-the-clipboard?view=netframeworkdesktop-4.8
            if (s_htmlClipboardRegex.IsMatch(clipboardHtml))
            {
                var startFragmentMatch = s_startFragmentRegex.Match(clipboardHtml);
                if (startFragmentMatch != null && startFragmentMatch.Success)
                {
                    // \d+ admits only digits, so the offsets cannot be negative, and a value too
                    // large for int fails TryParse below.
                    var endFragmentMatch = s_endFragmentRegex.Match(clipboardHtml);
                    if (endFragmentMatch != null && endFragmentMatch.Success)
                    {
                        // Offsets outside the encoded length or in reverse order return an empty
                        // string, as does a header that does not match.
                        if (!int.TryParse(startFragmentMatch.Groups["value"].Value, out var startFragment) ||
                            !int.TryParse(endFragmentMatch.Groups["value"].Value, out var endFragment))
                            return string.Empty;
                        // Re-encoding is needed because the offsets count UTF-8 bytes, not chars,
                        // and the two differ as soon as the text has non-ASCII characters.
                        var bytes = Encoding.UTF8.GetBytes(clipboardHtml);
                        if (startFragment > endFragment || endFragment > bytes.Length)
                            return string.Empty;
                        var span = bytes
                            .AsSpan(startFragment, endFragment - startFragment);

                        return Encoding.UTF8.GetString(span);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds header, wrapper start, content and wrapper end in one char buffer, measures the
        /// UTF-8 byte offsets, then writes them over the placeholders. Example: the header is 105
        /// ASCII chars and each wrapper 32, so for "&lt;b&gt;x&lt;/b&gt;" StartHTML is 105,
        /// StartFragment 137, EndFragment 145 and EndHTML 177.
        /// </summary>
        private string ToClipboardHtml(string html)
        {
            ReadOnlySpan<char> descriptionHeader = ("Version:0.9\r\n" +
                                                   "StartHTML:${DDDDDDD}\r\n" +
                                                   "EndHTML:${DDDDDDD}\r\n" +
                                                   "StartFragment:${DDDDDDD}\r\n" +
                                                   "EndFragment:${DDDDDDD}\r\n").AsSpan();
            ReadOnlySpan<char> startFragment = "<html><body><!--StartFragment-->".AsSpan();
            ReadOnlySpan<char> endFragment = "<!--EndFragment--></body></html>".AsSpan();

            // html must be non-null; SetData calls this only when Html is non-empty.
            var buffer = new char[descriptionHeader.Length + html.Length + startFragment.Length + endFragment.Length];
            var span = buffer.AsSpan();
            descriptionHeader.CopyTo(span);
            startFragment.CopyTo(span.Slice(descriptionHeader.Length));
            html.AsSpan().CopyTo(span.Slice(descriptionHeader.Length + startFragment.Length));
            endFragment.CopyTo(span.Slice(descriptionHeader.Length + startFragment.Length + html.Length));

            // StartHTML points at "<html>" right after the header, and EndHTML is the byte length
            // of the whole buffer.
            var startHTML = Encoding.UTF8.GetByteCount(buffer, 0, descriptionHeader.Length);
            var endHTML = Encoding.UTF8.GetByteCount(buffer);
            var startFragmentIndex = Encoding.UTF8.GetByteCount(buffer, 0, descriptionHeader.Length + startFragment.Length);
            var endFragmentIndex = Encoding.UTF8.GetByteCount(buffer, 0, descriptionHeader.Length + startFragment.Length + html.Length);

            // keep the header length fixed in updates, to avoid shifting the content
            const string placeholder = "${DDDDDDD}";
            // span.IndexOf finds the first '$' still left; the header comes before the content and
            // each placeholder is overwritten in turn, so the values land in the order StartHTML,
            // EndHTML, StartFragment, EndFragment.
            foreach(var i in new[] { startHTML, endHTML, startFragmentIndex, endFragmentIndex })
            {
                // D10 zero-pads to the placeholder's 10 characters, e.g. 105 becomes "0000000105".
                var value = i.ToString($"D{placeholder.Length}");
                value.AsSpan().CopyTo(buffer.AsSpan(span.IndexOf(placeholder[0]), placeholder.Length));
            }

            return buffer.AsSpan().ToString();
        }
    }
}
