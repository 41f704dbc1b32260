/*
 * Gets a schema from a subclass and then settles its date formats. GetSchemaAsync awaits the
 * subclass's GetSchemaInternalAsync and passes the result through PostProcessSchema before
 * returning it. Post-processing first narrows each element's candidate date patterns, using the
 * same element in other rows to break ties. It then spreads one agreed date format to elements
 * still left with several candidates. Both steps change elements in place, and the second reads
 * the DateFormat values the first has set, so their order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Mime;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal abstract class BaseExtractor<T> : BaseExtractor, IExtractor<T>
        where T : IExtractSchemaRequest
    {
        /// <summary>
        /// Subclasses build the raw schema here. A null result passes through post-processing
        /// untouched, because both steps check for null.
        /// </summary>
        protected abstract Task<Schema> GetSchemaInternalAsync(T request, System.Threading.CancellationToken token);

        public async Task<Schema> GetSchemaAsync(T request, System.Threading.CancellationToken token)
        {
            var schema = await GetSchemaInternalAsync(request, token);
            PostProcessSchema(schema);
            return schema;
        }
    }

    internal abstract class BaseExtractor
    {
        protected void PostProcessSchema(Schema schema)
        {
            FillPossibleDateFormats(schema);
            ExtrapolateDateFormats(schema?.GetElements());
        }

        // Fills DateFormat and PossibleDateFormats where appropriate
        private static void FillPossibleDateFormats(Schema schema)
        {
            // Each element is handled on its own, and a return inside this lambda only moves on to
            // the next element.
            schema?.GetElements().ToArray().ForEach(e =>
            {
                if (e == null) return;

                // If Date format is present and tryparse works, then there is no need to compute anything
                if (e.DateFormat != null && e.TryGetValueAsDatetime(null, out _)) return;

                // An element with no candidate patterns is left exactly as it was.
                var possibleFormats = e.GetDatePossiblePatterns();
                if (!possibleFormats.Any()) return;
                e.PossibleDateFormats = possibleFormats;

                // A single candidate is unambiguous, so it becomes the format directly.
                if (possibleFormats.Length == 1)
                {
                    e.DateFormat = possibleFormats.First();
                    return;
                }

                // With one row there are no sibling values to compare against, so several
                // candidates stay in PossibleDateFormats and DateFormat keeps its previous value.
                if (schema.IsSingleRow()) return;

                var elementIdentifier = e.GetIdentifier();
                // Looks for the same element in another row whose value allows exactly one
                // pattern. For example, if this element allows A and B and a sibling allows only
                // B, then B is chosen. The first sibling that qualifies wins.
                foreach (var row in schema.GetRows())
                {
                    var correspondingElement = row.GetElementByIdentifier(elementIdentifier);
                    if (correspondingElement == null || ReferenceEquals(correspondingElement, e)) continue;
                    var correspondingElementPossibleFormats = correspondingElement.GetDatePossiblePatterns();
                    if (correspondingElementPossibleFormats.Length == 1)
                    {
                        var uniquePossibleFormat = correspondingElementPossibleFormats.First();
                        if (possibleFormats.Contains(uniquePossibleFormat))
                        {
                            e.DateFormat = uniquePossibleFormat;
                            // The candidate list is narrowed to the sibling's one-entry array, so
                            // later steps see this element as settled.
                            e.PossibleDateFormats = correspondingElementPossibleFormats;
                            return;
                        }
                    }
                }
            });
        }

        // If only one field has an unambiguous date field, take that unambiguous pattern and apply it to all fields
        private static void ExtrapolateDateFormats(IEnumerable<ISchemaElement> elements)
        {
            // A null or empty element list is a no-op.
            if (elements == null || !elements.Any()) return;
            // The reference is the first element with a set format that is a date and not a time,
            // since time formats carry no day or month order.
            var unambiguousElement = elements.FirstOrDefault(e => !e.DateFormat.IsNullOrEmpty() && !IsTimeFormat(e.DateFormat));
            if (unambiguousElement == null) return;

            // There are elements with ambiguous and different date formats - do not perform the scheme extrapolation
            if (elements.Any(e => !e.DateFormat.IsNullOrEmpty() && !IsTimeFormat(e.DateFormat) && !DateTimeHelper.AreSimilarDateFormats(e.DateFormat, unambiguousElement.DateFormat))) return;

            // Extrapolate the scheme
            elements.ForEach(e =>
            {
                // Only elements with no format and more than one candidate are changed. Elements
                // with a single candidate were already set by FillPossibleDateFormats.
                if (e.DateFormat.IsNullOrEmpty() && e.PossibleDateFormats is { Length: > 1 })
                {
                    // If that element had a date format that is similar to the unambiguous one, set it
                    var similarDateFormat = e.PossibleDateFormats.FirstOrDefault(f => DateTimeHelper.AreSimilarDateFormats(f, unambiguousElement.DateFormat));
                    if (similarDateFormat != null)
                    {
                        e.DateFormat = similarDateFormat;
                    }
                }
            });
        }

        /// <summary>
        /// Lowercasing makes both 'H' and 'h' count, so "HH:mm" and "dd/MM/yyyy hh" are time
        /// formats and "dd/MM/yyyy" is not. Both callers check for an empty format first, so the
        /// value is never null here.
        /// </summary>
        private static bool IsTimeFormat(string format)
        {
            return format.ToLowerInvariant().Contains('h');
        }
    }
}
