/*
 * Builds the matched elements for one row of a source schema, applies value transformations to
 * them, and then starts a prefetch of transformations for the rows that follow. GetRowAsync reads
 * the row, pairs its elements with the mappings through GetSchemaMatchingElementsWithValues, and
 * transforms them. It then starts PrefetchTransformationsAsync without awaiting it. The only state
 * shared between calls is SchemaMatching.PrefetchCount, which records how far prefetching has
 * reached and grows by PrefetchBufferSize per page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualBasic;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class SchemaMatchingRowsService : ISchemaMatchingRowsService
    {
        private readonly IValueTransformationService _valueTransformationService;
        /// <summary>
        /// This is both the number of rows in a prefetch page and how close the current row must
        /// get to PrefetchCount before the next page is requested.
        /// </summary>
        private const int PrefetchBufferSize = 20;

        public SchemaMatchingRowsService(IValueTransformationService valueTransformationService)
        {
            _valueTransformationService = valueTransformationService;
        }
        
        public async Task<SchemaMatchingElement[]> GetRowAsync(GetRowRequest request, CancellationToken token)
        {
            var sourceSchema = request.SchemaMatching.SourceSchema;
            var matchingElements = await GetTransformedSchemaMatchingElementsAsync(sourceSchema.GetRow(request.RowNumber), request.Mappings, token);
            // The prefetch task goes to DoNotAwait instead of being awaited, so the row is
            // returned without waiting for the next page.
            PrefetchTransformationsAsync(request.SchemaMatching, request.RowNumber).DoNotAwait();
            return matchingElements;
        }
        
        private async Task<SchemaMatchingElement[]> GetTransformedSchemaMatchingElementsAsync(ISchemaElement[] sourceElements, SchemaMatchingElement[] matchingElements, CancellationToken token)
        {
            var schemaMatchingElements = GetSchemaMatchingElementsWithValues(sourceElements, matchingElements);
            // With no mappings, the elements only wrap the source elements and no transformation
            // service call is made.
            if (matchingElements.IsNullOrEmpty()) 
                return schemaMatchingElements;
            await _valueTransformationService.TransformElementsAsync(schemaMatchingElements, token);
            return schemaMatchingElements;
        }
        
        /// <summary>
        /// Launches a tasks that prefetches transformations in groups of 20 each (referred as "pages") starting from the row that is currently being processed
        /// </summary>
        private async Task PrefetchTransformationsAsync(SchemaMatching schemaMatching, int rowNumber)
        {
            // Worked example with PrefetchCount 40: row 15 returns early because 15 + 20 = 35 <
            // 40. Row 20 continues because 40 is not < 40, so it requests 20 rows starting at 41
            // and raises PrefetchCount to 60.
            var sourceSchema = schemaMatching.SourceSchema;
            
            // We transform rows in groups of 20
            if (schemaMatching.Mappings.IsNullOrEmpty() || rowNumber + PrefetchBufferSize < schemaMatching.PrefetchCount) 
                return; 
            var rows = sourceSchema.GetRows(schemaMatching.PrefetchCount + 1, PrefetchBufferSize); // Get the next page

            // A null page leaves PrefetchCount unchanged, so a later row can try again.
            if (rows == null) return;

            // This runs before the first await, so the count is raised before GetRowAsync returns
            // and a following call for a nearby row sees this page as already queued.
            schemaMatching.PrefetchCount += PrefetchBufferSize;
            var valueTransformations = new List<ValueTransformation>();
            
            foreach (var rowElements in rows)
            {
                // A row yields one ValueTransformation per mapping that has a source identifier,
                // has a transformation, and matches an element in this row. Each one is built from
                // that element's identifier, the mapping's transformation and the element's raw
                // value.
                var rowTransformations = (schemaMatching.Mappings
                    .Where(m => m.SourceIdentifier != null)
                    .Where(m => m.SourceElement.Transformation != null)
                    .Where(m => rowElements.GetElementByIdentifier(m.SourceIdentifier) != null))
                    .Select(m =>
                    {
                        var element = rowElements.GetElementByIdentifier(m.SourceIdentifier);
                        return new ValueTransformation(element.GetIdentifier(), m.SourceElement.Transformation, element.RawValue);
                    }); 
                valueTransformations.AddRange(rowTransformations);
            }
            // The whole page is sent as one batch with CancellationToken.None, so cancelling a row
            // request does not cancel the prefetch.
            await _valueTransformationService.GetTransformationsAsync(valueTransformations.ToArray(), CancellationToken.None);
        }

        /// <summary>
        /// Without mappings, every source element is wrapped with no target. Otherwise, output
        /// follows mapping order and drops mappings whose source identifier is absent from this
        /// row. Target and score are carried over from the mapping.
        /// </summary>
        private static SchemaMatchingElement[] GetSchemaMatchingElementsWithValues(ISchemaElement[] sourceElements, SchemaMatchingElement[] matchingElements)
        {
            if (matchingElements.IsNullOrEmpty())
                return sourceElements.Select(e => new SchemaMatchingElement { SourceElement = e }).ToArray();
            
            return matchingElements
                .Where(m => sourceElements.GetElementByIdentifier(m.SourceElement.GetIdentifier()) != null)
                .Select(m =>
                {
                    // The value comes from this row's element, while the transformation and both
                    // date format settings come from the mapping.
                    var element = sourceElements.GetElementByIdentifier(m.SourceElement.GetIdentifier()).Clone(transformation: m.SourceElement.Transformation);
                    element.DateFormat = m.SourceElement.DateFormat;
                    element.PossibleDateFormats = m.SourceElement.PossibleDateFormats;
                    return new SchemaMatchingElement { SourceElement = element, TargetElement = m.TargetElement, Score = m.Score };
                })
                .ToArray();
        }
    }
}
