/*
 * Loads delimited text from a stream, a file path or a string into a jagged array of rows,
 * guessing the delimiter when none is given. It can also cut a rectangular sub-table out of the
 * rows by a sheet range address. Every read path builds a TextFieldParser and passes it to
 * ReadFrom, which reads all records with quoted fields enabled. The first row is treated as the
 * header: GetByRange always keeps it and the hash code is computed from it alone, while Equals
 * compares every cell ordinally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using JetBrains.Annotations;

namespace UiPath.Semantic.Activities.Services
{
    [UsedImplicitly]
    internal class CsvData : IEquatable<CsvData>
    {
        private readonly int _hashCode;

        /// <summary>
        /// Delimiter detection reads the data once per candidate and then again for real. A
        /// non-MemoryStream is therefore first copied into a MemoryStream and the original is
        /// disposed, while a MemoryStream passed in is rewound and reused. With an explicit
        /// delimiter, the stream is read only once from its current position.
        /// </summary>
        public static CsvData ReadFromStream(Stream stream, string delimiter = null)
        {
            if (string.IsNullOrWhiteSpace(delimiter))
            {
                if (stream is not MemoryStream mstream)
                {
                    using (stream)
                    {
                        mstream = new MemoryStream();
                        stream.CopyTo(mstream);
                    }
                }

                delimiter = AutodetectDelimiter(() =>
                {
                    mstream.Position = 0;
                    // The detection parsers use UTF-8 with encoding detection and leaveOpen set to
                    // true, so disposing each one in AutodetectDelimiter does not close the shared
                    // buffer.
                    return new Microsoft.VisualBasic.FileIO.TextFieldParser(mstream, Encoding.UTF8, true, true);
                });
                // Rewinds after detection so the main parse starts again at the first byte.
                mstream.Position = 0;
                stream = mstream;
            }

#pragma warning disable CA2000
            var parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(stream);
#pragma warning restore CA2000

            return ReadFrom(parser, delimiter);
        }

        public static CsvData ReadFromPath(string path, string delimiter = null)
        {
            if (string.IsNullOrWhiteSpace(delimiter))
            {
                // Each candidate delimiter reopens the file, so the file is opened once per
                // candidate plus once for the final read.
                delimiter = AutodetectDelimiter(() => new Microsoft.VisualBasic.FileIO.TextFieldParser(path));
            }

#pragma warning disable CA2000
            using var parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(path);
#pragma warning restore CA2000

            return ReadFrom(parser, delimiter);
        }

        public static CsvData ReadFromString(string value, string delimiter = null)
        {
            if (string.IsNullOrWhiteSpace(delimiter))
            {
                // A fresh StringReader per candidate lets each attempt read the string from its
                // start.
                delimiter = AutodetectDelimiter(() => new Microsoft.VisualBasic.FileIO.TextFieldParser(new StringReader(value)));
            }

            using (var stringReader = new StringReader(value))
            {
                return ReadFrom(new Microsoft.VisualBasic.FileIO.TextFieldParser(stringReader), delimiter);
            }
        }

        /// <summary>
        /// Rows can have different lengths, because each record keeps however many fields it had.
        /// </summary>
        private static CsvData ReadFrom(Microsoft.VisualBasic.FileIO.TextFieldParser parser, string delimiter)
        {
            parser.SetDelimiters(delimiter);
            parser.HasFieldsEnclosedInQuotes = true;

            var rows = new List<string[]>();
            while (!parser.EndOfData)
            {
                var fields = parser.ReadFields();
                rows.Add(fields);
            }

            return new CsvData(rows.ToArray());
        }

        public CsvData(string[][] lines)
        {
            Lines = lines;
            // ColumnCount is the widest row; rows of 3, 5 and 4 fields give 5. An empty table
            // gives 0, and its hash code stays 0.
            ColumnCount = lines.Length > 0 ? lines.Max(l => l.Length) : 0;
            if (lines.Length > 0)
            {
                // The hash uses only the header row. Tables that are equal by Equals have
                // identical first rows, so they also get equal hashes.
                _hashCode = string.Join(", ", lines[0]).GetHashCode();
            }
        }

        public string[][] Lines { get; }

        public int ColumnCount { get; }

        public CsvData GetByRange(SheetRangeAddress range)
        {
            if (range == null)
            {
                // A null range returns this same instance, not a copy.
                return this;
            }

            var cellRange = SheetsRangeConverter.FromString(range.Address);

            var startColumn = cellRange.Start.Column;
            var stopColumn = cellRange.Stop.Column;
            //The range is inclusive, meaning that the end of a range covers all of the specified region, and the data at the very end index,
            //which in a CellRange is not covered by the range. That's why we need to maunally subtract a row and a column
            var (subStart, subStop) = (startColumn, stopColumn - 1);
            // A reversed or empty span, a negative start or a start past the last column throws. A
            // stop past the end is not an error and is clamped. An empty table always throws here,
            // because ColumnCount - 1 is -1.
            if ((subStart > subStop) || (subStart < 0) || (subStart > this.ColumnCount - 1))
            {
                throw new ArgumentOutOfRangeException(UiPath_UIAutomationNext.InvalidExcelRange);
            }

            //Clamping off the values so that we don't go out of bounds
            subStop = Math.Min(subStop, this.ColumnCount - 1);

            // The header comes from Lines[0] whatever the start row of the range is, cut to the
            // same column window as the data rows.
            var columnNames = this.Lines[0].SubArray(subStart, subStop);
            var selectedLines = new List<string[]> { columnNames };

            var (startRow, stopRow) = (cellRange.Start.Row, cellRange.Stop.Row);
            // Rows get the same exclusive-stop adjustment as columns.
            var (subRowStart, subRowStop) = (startRow, stopRow - 1);
            if ((subRowStart > subRowStop) || (subRowStart < 0))
            {
                throw new ArgumentOutOfRangeException(UiPath_UIAutomationNext.InvalidExcelRange);
            }

            // A row stop of 0 selects only the header row, so the result is the header alone.
            if (subRowStop == 0)
            {
                return new CsvData(selectedLines.ToArray());
            }

            //In the CsvData, the first row always stores the header column. We don't need to get them with every single row, since they're already in the table
            if (subRowStart == 0)
            {
                // For example, rows 0 to 2 produce the header plus rows 1 and 2, with no
                // duplicated header.
                subRowStart = 1;
            }

            var selectedContent = this.Lines
                .SubArray(subRowStart, subRowStop)
                .Select(row => row.SubArray(subStart, subStop));

            selectedLines.AddRange(selectedContent);

            return new CsvData(selectedLines.ToArray());
        }

        /// <summary>
        /// Null gives false and the same reference gives true. Otherwise the shapes must match and
        /// then each cell is compared ordinally, so a null cell equals only a null cell.
        /// </summary>
        public bool Equals(CsvData other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (ColumnCount != other.ColumnCount || Lines.Length != other.Lines.Length)
            {
                return false;
            }

            for (var index = 0; index < Lines.Length; index++)
            {
                if (Lines[index].Length != other.Lines[index].Length)
                {
                    return false;
                }
                for (var i = 0; i < Lines[index].Length; i++)
                {
                    if (!string.Equals(Lines[index][i], other.Lines[index][i], StringComparison.Ordinal))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CsvData);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        /// <summary>
        /// Reads only the first record with each candidate delimiter, in the order tab, semicolon,
        /// comma, pipe, and keeps the one that yields the most fields. The strict comparison lets
        /// an earlier candidate win ties: a header "a,b;c" gives 2 fields for both semicolon and
        /// comma, so semicolon is chosen. Empty data, or one field for every candidate, falls back
        /// to semicolon.
        /// </summary>
        private static string AutodetectDelimiter(Func<Microsoft.VisualBasic.FileIO.TextFieldParser> parserFactory)
        {
            const string defaultDelimiter = ";";
            var delimiters = new[] { "\t", defaultDelimiter, ",", "|" };
            var maxColumnCount = 0;
            string bestDelimiter = defaultDelimiter;
            foreach (var delimiter in delimiters)
            {
                using (var parser = parserFactory())
                {
                    parser.SetDelimiters(delimiter);
                    parser.HasFieldsEnclosedInQuotes = true;
                    if (parser.EndOfData == false)
                    {
                        var fields = parser.ReadFields();
                        if (fields.Length > maxColumnCount)
                        {
                            maxColumnCount = fields.Length;
                            bestDelimiter = delimiter;
                        }
                    }
                }
            }

            return bestDelimiter;
        }
    }
}
