/*
 * Extension methods that prepare schema elements and tables for display and lookup, and that read
 * date and UI-node details from them. FormatElements and FormatTables share one pipeline: sort by
 * page, reading order and row position, rewrite keys through FormatLabel, then add numbered
 * suffixes so that no two keys clash case-insensitively. Table keys must also not produce cell
 * identifiers that plain elements already use. Cells are identified as "tableKey:cellKey", and
 * several lookups fall back from a cell's own raw element to its table's raw element.
 * TryGetValueAsDatetime tries an explicit date format first, then a single unambiguous candidate,
 * then a fallback format after aligning the value's separator with it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class SchemaElementExtensions
    {
        /// <summary>
        /// Returns null for a null collection; otherwise the first element whose GetIdentifier
        /// equals the given one by ordinal, case-sensitive comparison, so a cell must be looked up
        /// as "tableKey:cellKey".
        /// </summary>
        public static ISchemaElement GetElementByIdentifier(this IEnumerable<ISchemaElement> elements, string identifier)
        {
            if (elements is null)
            {
                return null;
            }
            return elements.FirstOrDefault(e => e.GetIdentifier() == identifier);
        }

        /// <summary>
        /// Keys are formatted before uniqueness is enforced, so two keys that only become equal
        /// after FormatLabel still receive distinct suffixes. A null input gives an empty list.
        /// </summary>
        public static List<ISchemaElement> FormatElements(this IEnumerable<ISchemaElement> elements)
        {
            return elements?.OrderByPriority().FormatKeys().EnsureUniqueKeys().ToList() ?? new();
        }

        /// <summary>
        /// Tables without a raw element sort as if placed at an empty rectangle. A candidate table
        /// key is accepted only if none of its first-row cell identifiers collides with an
        /// identifier in plainElements.
        /// </summary>
        public static List<SchemaElementTable> FormatTables(this IEnumerable<SchemaElementTable> tables, IEnumerable<ISchemaElement> plainElements)
        {
            return tables?.OrderByRow(e => e.RawElement?.Area ?? Rectangle.Empty).FormatKeys().EnsureUniqueTableKeys(plainElements).ToList() ?? new();
        }

        public static IEnumerable<ISchemaElement> OrderByPriority(this IEnumerable<ISchemaElement> elements)
        {
            return elements.OrderByPriority(e => e);
        }

        public static IEnumerable<T> OrderByPriority<T>(this IEnumerable<T> elements, Func<T, ISchemaElement> elementSelector)
        {
            // Elements without a positive reading order are placed by their own Bounds.
            return elements.InternalOrderByPriority(elementSelector, e => elementSelector(e).Bounds);
        }

        /// <summary>
        /// Cells whose table has known bounds sort by the table's rectangle instead of their own,
        /// which keeps a table's cells together at the table's position; anything else uses its own
        /// Bounds.
        /// </summary>
        public static IEnumerable<T> OrderByPriorityAndTableBounds<T>(this IEnumerable<T> elements, Func<T, ISchemaElement> elementSelector)
        {
            return elements.InternalOrderByPriority(elementSelector, e =>
            {
                var element = elementSelector(e);
                if (element.TryGetTable(out var table))
                {
                    if (table.Bounds.HasValue)
                    {
                        return table.Bounds.Value;
                    }
                }
                return element.Bounds;
            });
        }

        /// <summary>
        /// Deferred: nothing is formatted, and no RawKey is rewritten, until the result is
        /// enumerated; a null source yields an empty sequence.
        /// </summary>
        public static IEnumerable<T> FormatKeys<T>(this IEnumerable<T> elements) where T : ICloneableByKey<T>
        {
            if (elements is null)
            {
                yield break;
            }

            foreach (var element in elements)
            {
                yield return element.FormatKey();
            }
        }

        /// <summary>
        /// A schema element formats as the element contract it is cloned as.
        /// </summary>
        public static ISchemaElement FormatKey(this SchemaElement element) => ((ISchemaElement)element).FormatKey();

        /// <summary>
        /// Blank or whitespace keys are returned as is. For schema elements, RawKey is rewritten on
        /// the passed-in instance itself, even when no clone follows; a clone is made only when
        /// formatting actually changed Key.
        /// </summary>
        public static T FormatKey<T>(this T element) where T : ICloneableByKey<T>
        {
            if (string.IsNullOrWhiteSpace(element.Key))
            {
                return element;
            }
            string newKey = element.Key.FormatLabel();
            if (element is ISchemaElement schemaElement)
            {
                string rawValue = schemaElement.RawKey.FormatLabel();
                schemaElement.RawKey = rawValue;
            }
            if (newKey != element.Key)
            {
                return element.CloneByKey(newKey);
            }

            return element;
        }

        /// <summary>
        /// Gets all elements having unique keys.<br/>
        /// When '<paramref name="keyFilter"/>' is provided,<br/>
        /// a key is only accepted when the filter<br/>
        /// returns true for it.
        /// </summary>
        public static IDictionary<string, T> GetUniqueKeys<T>(this IEnumerable<T> elements,
            Func<T, string, bool> keyFilter = null)
            where T : ICloneableByKey<T>
        {
            // Dictionary keys keep the element's original casing, while all clash checks run on
            // lowercase forms.
            Dictionary<string, T> uniqueElements = new();
            if (elements is null)
            {
                return uniqueElements;
            }

            Dictionary<string, int> keyIndexes = new();
            // Seeded with every original key, so a generated suffix never takes a key that another
            // element already owns; for example, "Fee (1)" is skipped if an element named "Fee
            // (1)" exists.
            HashSet<string> takenKeys = new(elements.Where(e => e.Key is not null).Select(e => e.Key.ToLowerInvariant()));

            foreach (var element in elements)
            {
                if (element.Key is null)
                {
                    continue;
                }
                string key = element.Key.ToLowerInvariant();

                // The first occurrence of a key that passes the filter is kept as is; keyIndexes
                // stores the next suffix number to try for that key.
                if (keyIndexes.TryGetValue(key, out int index) == false &&
                    (keyFilter is null || keyFilter(element, key)))
                {
                    keyIndexes[key] = 1;
                    uniqueElements.Add(element.Key, element);
                    continue;
                }

                string uniqueKey;
                do
                {
                    // The search starts at the stored index, or at 0 when the filter rejected the
                    // key on its first appearance, and counts up past taken or rejected
                    // candidates. For "Total", "total", "Total" the results are "Total", "total
                    // (1)" and "Total (2)".
                    uniqueKey = $"{element.Key} ({index++})".ToLowerInvariant();
                } while (takenKeys.Contains(uniqueKey) || keyFilter is not null && !keyFilter(element, uniqueKey));

                // Stores the next number for later duplicates and marks the generated key itself
                // as used, so an element later named exactly like it is suffixed instead.
                keyIndexes[key] = index;
                keyIndexes[uniqueKey] = 1;
                takenKeys.Add(uniqueKey);
                // index was incremented past the accepted number, hence index - 1; the element's
                // original-case key forms the result.
                uniqueElements.Add($"{element.Key} ({index - 1})", element);
            }

            return uniqueElements;
        }

        /// <summary>
        /// Makes elements having a key unique.<br/>
        /// When '<paramref name="keyFilter"/>' is provided,<br/>
        /// a key is only accepted when the filter<br/>
        /// returns true for it.
        /// </summary>
        public static IEnumerable<T> EnsureUniqueKeys<T>(this IEnumerable<T> elements,
            Func<T, string, bool> keyFilter = null)
            where T : ICloneableByKey<T>
        {
            // The snapshot lets the elements be read once by GetUniqueKeys and once by the walk
            // below; null or empty input yields nothing.
            var elementsArray = elements?.ToArray();
            if (elementsArray.IsNullOrEmpty())
            {
                yield break;
            }
            // GetUniqueKeys skips elements without a key; they keep their place here, unchanged.
            using var uniqueElements = elementsArray.GetUniqueKeys(keyFilter).GetEnumerator();
            foreach (var element in elementsArray)
            {
                if (element.Key is null)
                {
                    yield return element;
                    continue;
                }
                // The enumerator advances once per keyed element, so the n-th dictionary entry is
                // paired with the n-th keyed element.
                uniqueElements.MoveNext();
                var (key, innerElement) = uniqueElements.Current;
                // Only elements that received a new key are cloned; the others are yielded as the
                // same instance.
                if (key != innerElement.Key)
                {
                    yield return innerElement.CloneByKey(key);
                }
                else
                {
                    yield return innerElement;
                }
            }
        }

        public static SchemaElementTable GetTable(this ISchemaElement element)
        {
            return (element as SchemaElementCell)?.Table;
        }

        /// <summary>
        /// A cell "Total" in table "Invoice" gives "Invoice:Total"; every other element is
        /// identified by its Key.
        /// </summary>
        public static string GetIdentifier(this ISchemaElement element)
        {
            if (element is SchemaElementCell cell)
            {
                return GetCellIdentifier(cell.Key, cell.TableKey);
            }
            return element.Key;
        }

        /// <summary>
        /// With isUniversalExtractor, the query replaces Key, and cells use the fixed table name
        /// "Table" instead of their TableKey, so a cell with query "Amount" gives "Table:Amount".
        /// </summary>
        public static string GetPersistenceIdentifier(this ISchemaElement element, bool isUniversalExtractor)
        {
            string key = isUniversalExtractor ? element.GetQuery() : element.Key;
            return element switch
            {
                SchemaElementCell cell => isUniversalExtractor ? GetCellIdentifier(key, "Table") : GetCellIdentifier(key, cell.TableKey),
                _ => key
            };
        }

        /// <summary>
        /// Cells always use the literal prefix "Table" followed by their query; other elements
        /// return RawKey unchanged.
        /// </summary>
        public static string GetRawIdentifier(this ISchemaElement element)
        {
            if (element is SchemaElementCell cell)
            {
                return $"Table:{cell.GetQuery()}";
            }
            return element.RawKey;
        }

        /// <summary>
        /// Returns null for a null element. Extractor names are appended in parentheses only when
        /// requested and when the raw element is a universal-extractor element with a non-empty
        /// joined list.
        /// </summary>
        public static string GetDisplayName(this ISchemaElement element, bool displayDetectionSource = false)
        {
            string extractors = null;
            if (element is not null)
            {
                if (element.RawElement is IRawUniversalExtractorElement universalExtractor)
                {
                    extractors = string.Join(", ", universalExtractor.ExtractorNames);
                }
            }

            if (displayDetectionSource && !extractors.IsNullOrEmpty())
            {
                return $"{element.Key} ({extractors})";
            }
            return element?.Key;
        }

        /// <summary>
        /// Elements without a universal-extractor raw element, including null, count as
        /// recommended.
        /// </summary>
        public static bool GetIsRecommendedExtractorValue(this ISchemaElement element)
        {
            if (element is not null)
            {
                if (element.RawElement is IRawUniversalExtractorElement universalExtractorRawElement)
                {
                    return universalExtractorRawElement.IsRecommended;
                }
            }
            return true;
        }

        /// <summary>
        /// Falls back to an empty array when the element is null or its raw element is not a
        /// universal-extractor element.
        /// </summary>
        public static string[] GetSubExtractors(this ISchemaElement element)
        {
            if (element is not null)
            {
                if (element.RawElement is IRawUniversalExtractorElement universalExtractorRawElement)
                {
                    return universalExtractorRawElement.ExtractorNames;
                }
            }
            return Array.Empty<string>();

        }
        /// <summary>
        /// Uses the same fallback as GetSubExtractors, but reads RecommendedExtractorNames.
        /// </summary>
        public static string[] GetRecommendedSubExtractors(this ISchemaElement element)
        {
            if (element is not null)
            {
                if (element.RawElement is IRawUniversalExtractorElement universalExtractorRawElement)
                {
                    return universalExtractorRawElement.RecommendedExtractorNames;
                }
            }
            return Array.Empty<string>();
        }
        /// <summary>
        /// A null element gives null; the query is RawKey passed through FormatValue and trimmed,
        /// and the universal-extractor identifiers are built from it.
        /// </summary>
        public static string GetQuery(this ISchemaElement element)
        {
            return element?.RawKey.FormatValue()?.Trim();
        }

        public static bool TryGetValueAsDatetime(this ISchemaElement element,
            SemaDateTimeFormatInfo fallbackFormat,
            out DateTime asDateTime)
        {
            asDateTime = default;

            // A blank Value fails immediately.
            if (string.IsNullOrWhiteSpace(element.Value))
            {
                return false;
            }

            // When the helper reports an excluded value, that value replaces Value for every parse
            // below.
            string value = DateTimeHelper.TryExcludeOrdinalIndicator(element.Value, out var excludedValue)
                ? excludedValue
                : element.Value;

            // When DateFormat is set, its parse result is final and the steps below are not tried.
            if (!element.DateFormat.IsNullOrEmpty())
            {
                return DateTimeUtils.TryParseDate(value,
                    element.DateFormat,
                    fallbackFormat?.FormatInfo,
                    out asDateTime);
            }

            // Only an unambiguous result is taken: zero or several distinct candidates fall
            // through to the fallback format.
            var possibleDates = DateTimeHelper.GetDistinctPossibleDateTimes(value, element.PossibleDateFormats);
            if (possibleDates.Length == 1)
            {
                asDateTime = possibleDates[0];
                return true;
            }

            // Aligns the value's separator with the fallback format first; for example,
            // "12.05.2023" with "dd/MM/yyyy" becomes "12/05/2023".
            value = ReplaceDateSeparator(value, fallbackFormat?.Format);
            return DateTimeHelper.TryGetDateTimeFromDateString(value, fallbackFormat, out asDateTime);
        }

        public static string[] GetDatePossiblePatterns(this ISchemaElement schemaElement)
        {
            // Reads RawValue, not the possibly transformed Value, after the same
            // TryExcludeOrdinalIndicator step used for parsing.
            var targetDate = DateTimeHelper.TryExcludeOrdinalIndicator(schemaElement.RawValue, out var excludedValue)
                ? excludedValue
                : schemaElement.RawValue;

            return DateTimeHelper.GetDatePossiblePatterns(targetDate);
        }

        public static DateTimeType GetDateTimeType(this ISchemaElement schemaElement)
        {
            // Returns None when no raw UI node is found, either the element's own or, for a cell,
            // its table's.
            if (!schemaElement.TryGetRawUiNodeElement(out var rawUiNodeElement))
            {
                return DateTimeType.None;
            }

            return rawUiNodeElement.DateTimeInfo?.Type ?? DateTimeType.None;
        }

        public static bool TryGetDateTimeInfo(this ISchemaElement schemaElement, out IDateTimeInfo dateTimeInfo)
        {
            dateTimeInfo = null;

            var hasRawGroup = schemaElement.TryGetRawUiNodeElement(out var rawUiNodeElement);

            if (hasRawGroup)
            {
                dateTimeInfo = rawUiNodeElement.DateTimeInfo;
            }

            // The element's own DateFormat overrides the raw node's format and keeps that node's
            // other fields. Missing fields default to a Date type, an Other component, invariant
            // culture and format required, so DateFormat "yyyy-MM-dd" without a raw node still
            // yields info and returns true.
            if (!schemaElement.DateFormat.IsNullOrEmpty())
            {
                dateTimeInfo = new DateTimeInfo(dateTimeInfo?.Type ?? DateTimeType.Date,
                    dateTimeInfo?.ComponentType ?? DateTimeComponentType.Other,
                    new SemaDateTimeFormatInfo(schemaElement.DateFormat,
                        dateTimeInfo?.FormatInfo?.FormatInfo ?? System.Globalization.DateTimeFormatInfo.InvariantInfo),
                    dateTimeInfo?.IsFormatRequired ?? true,
                    dateTimeInfo?.MaxDate,
                    dateTimeInfo?.MinDate);
            }

            return dateTimeInfo is not null;
        }

        public static bool TryGetDateTimeGroupInfo(this ISchemaElement schemaElement, out IDateTimeGroupInfo dateTimeGroupInfo)
        {
            dateTimeGroupInfo = null;

            if (!schemaElement.TryGetRawUiNodeElement(out var rawUiNodeElement))
            {
                return false;
            }

            // Other kinds of group info give false.
            if (rawUiNodeElement.GroupInfo is not IDateTimeGroupInfo g)
            {
                return false;
            }

            dateTimeGroupInfo = g;

            return dateTimeGroupInfo is not null;
        }

        public static bool TryGetTableIdentifier(this ISchemaElement schemaElement, out string tableIdentifier)
        {
            tableIdentifier = schemaElement.GetTableIdentifier();
            // Blank or whitespace table keys count as no table; non-cells give null and false.
            return !string.IsNullOrWhiteSpace(tableIdentifier);
        }

        public static string GetTableIdentifier(this ISchemaElement element)
        {
            return (element as SchemaElementCell)?.TableKey;
        }

        public static bool TryGetTable(this ISchemaElement schemaElement, out SchemaElementTable table)
        {
            table = (schemaElement as SchemaElementCell)?.Table;
            return table is not null;
        }

        public static bool IsHighlightable(this ISchemaElement element)
        {
            // Cells without a raw node of their own are still highlightable through their table's
            // raw node.
            return element.GetRawUiNodeElement() != null;
        }

        public static bool IsPartOfTable(this ISchemaElement schemaElement)
        {
            return schemaElement is SchemaElementCell;
        }

        public static bool IsDateFormatRequired(this ISchemaElement schemaElement)
        {
            // Reads only a DOMRawUiNodeElement on the element itself, with no fallback to a cell's
            // table. Without one, or without date-time info, a format is required.
            if (schemaElement?.RawElement is not DOMRawUiNodeElement rawUiNodeElement)
            {
                return true;
            }

            if (rawUiNodeElement.DateTimeInfo is null)
            {
                return true;
            }

            return rawUiNodeElement.DateTimeInfo.IsFormatRequired;
        }

        public static IRawUiNodeElement GetRawUiNodeElement(this ISchemaElement schemaElement)
        {
            if (!TryGetRawUiNodeElement(schemaElement, out IRawUiNodeElement result))
            {
                return null;
            }
            return result;
        }

        public static bool TryGetRawUiNodeElement(this ISchemaElement schemaElement,
            out IRawUiNodeElement rawUiNodeElement)
        {
            rawUiNodeElement = null;
            if (schemaElement is null)
            {
                return false;
            }
            // Tries the element's own raw element first; a cell without one falls back to its
            // table's raw element.
            rawUiNodeElement = schemaElement.RawElement as IRawUiNodeElement;
            if (rawUiNodeElement is null)
            {
                if (schemaElement is SchemaElementCell cell)
                {
                    rawUiNodeElement = cell.Table?.RawElement as IRawUiNodeElement;
                }
            }

            return rawUiNodeElement is not null;
        }

        public static SchemaMatchingGroupType GetSchemaMatchingGroupType(this ISchemaElement schemaElement)
        {
            if (schemaElement is null)
            {
                return SchemaMatchingGroupType.None;
            }

            // DateTime only when date-time group info is found; every other case is None.
            if (schemaElement.TryGetDateTimeGroupInfo(out var dateTimeGroupInfo))
            {
                return SchemaMatchingGroupType.DateTime;
            }

            return SchemaMatchingGroupType.None;
        }

        public static ISchemaElement ClearTransformation(this ISchemaElement schemaElement)
        {
            // The clone takes RawValue as its Value, and rawValue is passed as an explicit
            // Optional holding null.
            return schemaElement.Clone(value: schemaElement.RawValue, rawValue: new Optional<string>(null));
        }

        public static IEnumerable<SchemaElementCell> GetOrderedByPosition(this IEnumerable<SchemaElementCell> elements)
        {
            var elementsArray = elements as SchemaElementCell[] ?? elements.ToArray();
            // If any cell lacks bounds, the input order is returned unchanged, because positions
            // cannot be compared.
            if (elementsArray.Any(e => e.Bounds == Rectangle.Empty))
            {
                return elementsArray;
            }

            List<SchemaElementCell> orderedElements = new();
            // Cells are taken left to right, and 10 acts as an overlap tolerance in Bounds units.
            // A cell whose Left is at or beyond the last cell's Right minus 10 is appended.
            foreach (var element in elementsArray.OrderBy(c => c.Bounds.Left))
            {
                if (orderedElements.Count == 0 || orderedElements[^1].Bounds.Right - 10 <= element.Bounds.Left)
                {
                    orderedElements.Add(element);
                    continue;
                }

                // The cells overlap horizontally, so vertical position decides. With A (Left 0,
                // Right 100, Top 50, Bottom 70) placed and B (Left 20, Top 10) next, 90 > 20 and
                // 60 > 10, so B goes before A.
                if (orderedElements[^1].Bounds.Bottom - 10 > element.Bounds.Top)
                {
                    // A cell only ever moves in front of the last placed cell, never further back.
                    orderedElements.Insert(orderedElements.Count - 1, element);
                }
                else
                {
                    orderedElements.Add(element);
                }
            }
            return orderedElements;
        }

        public static DOMFrameworkType GetFrameworkType(this ISchemaElement element)
        {
            // Returns None for null or when no raw UI node is found, including through a cell's
            // table.
            if (element is null || !element.TryGetRawUiNodeElement(out var rawUiNodeElement))
            {
                return DOMFrameworkType.None;
            }
            return rawUiNodeElement.FrameworkType;
        }

        private static IEnumerable<T> InternalOrderByPriority<T>(this IEnumerable<T> elements, Func<T, ISchemaElement> elementSelector, Func<T, Rectangle> elementBoundsSelector)
        {
            var elementsArray = elements?.ToArray();
            // Null input returns null rather than an empty sequence; empty input returns the empty
            // array.
            if (elementsArray is null || elementsArray.Length == 0)
            {
                return elementsArray;
            }

            List<T> orderedElements = new();
            // Pages go in ascending PageIndex. Within a page, elements with a positive
            // ReadingOrder come first, highest value first, so orders 3, 1, 2 give 3, 2, 1.
            // Elements with ReadingOrder zero or below follow, arranged by OrderByRow on the
            // chosen bounds.
            elementsArray.GroupBy(e => elementSelector(e).PageIndex)
                .OrderBy(g => g.Key)
                .ForEach(g =>
                {
                    orderedElements
                        .AddRange(g.Where(e => elementSelector(e).ReadingOrder > 0)
                            .OrderByDescending(e => elementSelector(e).ReadingOrder)
                            .ToList());
                    orderedElements.AddRange(g.Where(e => elementSelector(e).ReadingOrder <= 0).OrderByRow(elementBoundsSelector));
                });
            return orderedElements;
        }

        private static string GetCellIdentifier(string cellKey, string tableKey)
        {
            // The shared format for cell identifiers is the table key, a colon, then the cell key.
            return $"{tableKey}:{cellKey}";
        }

        private static IEnumerable<SchemaElementTable> EnsureUniqueTableKeys(this IEnumerable<SchemaElementTable> elements,
            IEnumerable<ISchemaElement> plainElements)
        {
            // Plain identifiers are lowercased so they compare with the lowercase candidate keys
            // that GetUniqueKeys passes to the filter.
            var plainElementsIdentifiers = plainElements.Select(e => e.GetIdentifier()?.ToLowerInvariant()).ToSet();
            // A candidate table key is rejected when any first-row cell would form an identifier
            // that a plain element already uses. With plain "invoice:total" and table "Invoice"
            // whose first row holds "Total", "Invoice" is rejected and the table becomes "Invoice
            // (0)".
            return elements.EnsureUniqueKeys((table, newTableKey) => !table.GetRow(0)
                .Select(tableCell => GetCellIdentifier(tableCell.Key, newTableKey).ToLowerInvariant())
                .Any(plainElementsIdentifiers.Contains)
            );
        }

        private static string ReplaceDateSeparator(string targetValue, string helperFormat)
        {
            // The value stays unchanged when either string is empty, either separator cannot be
            // determined, or the two separators already match.
            if (targetValue.IsNullOrEmpty() ||
                helperFormat.IsNullOrEmpty() ||
                !TryGetSeparatorFromDateFormat(helperFormat, out char helperSeparator) ||
                !TryGetSeparatorFromDateValue(targetValue, out char targetSeparator) ||
                helperSeparator == targetSeparator)
            {
                return targetValue;
            }

            return targetValue.Replace(targetSeparator, helperSeparator);
        }

        private static bool TryGetSeparatorFromDateFormat(string dateFormat, out char dateSeparator)
        {
            dateSeparator = default;

            // Formats with an hour specifier, h or H, are refused.
            if (dateFormat.ToLowerInvariant().Contains('h'))
            {
                return false;
            }

            // Uses the character just before the first 'M', or the one after the last 'M' when 'M'
            // opens the format. "dd/MM/yyyy" gives '/', "MM-dd-yyyy" gives '-', and "MM" alone
            // gives false.
            var monthFormatIndex = dateFormat.IndexOf('M');
            if (monthFormatIndex > 0)
            {
                dateSeparator = dateFormat[monthFormatIndex - 1];
                return true;
            }

            monthFormatIndex = dateFormat.LastIndexOf('M');
            if (monthFormatIndex != -1 && monthFormatIndex < dateFormat.Length - 1)
            {
                dateSeparator = dateFormat[monthFormatIndex + 1];
                return true;
            }

            return false;
        }

        private static bool TryGetSeparatorFromDateValue(string dateValue, out char dateSeparator)
        {
            dateSeparator = default;

            // At least two digits are needed to bound the search.
            var matchCollection = new Regex(@"\d").Matches(dateValue);
            if (matchCollection.Count < 2)
            {
                return false;
            }

            int firstDigitIndex = matchCollection[0].Index;
            int lastDigitIndex = matchCollection[^1].Index;

            // Only non-alphanumeric characters strictly between the first and last digit count,
            // and all of them must be the same character. "12.05.2023" gives '.', while
            // "12/05-2023" gives false.
            var separators = dateValue
                .Where((c, i) => !char.IsLetterOrDigit(c) && i > firstDigitIndex && i < lastDigitIndex)
                .Distinct();

            if (separators.Count() != 1)
            {
                return false;
            }

            dateSeparator = separators.First();

            return true;
        }
    }
}
