/*
 * Runs value transformations for schema elements through IValueTransformationService in one
 * batched call. The match-based overload picks the elements that carry a non-blank Transformation
 * and hands them to the array overload. The array overload fetches all results at once and clones
 * each element with its new value and command. The match-based overload then swaps each match's
 * SourceElement for its clone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class IValueTransformationServiceExtensions
    {
        /// <summary>
        /// Null or empty input returns an empty map without calling the service. Results are looked
        /// up by the transformation object, and the returned map is keyed by the original element,
        /// so passing the same element twice makes Dictionary.Add throw.
        /// </summary>
        public static async Task<IReadOnlyDictionary<ISchemaElement, ISchemaElement>> TransformElementsAsync(
            this IValueTransformationService service,
            SchemaElementTransformation[] elementsTransformations,
            CancellationToken token)
        {
            if (elementsTransformations.IsNullOrEmpty())
            {
                return new Dictionary<ISchemaElement, ISchemaElement>();
            }

            var transformations = elementsTransformations.Select(et => et.Transformation).ToArray()!;
            var transformationResult = await service.GetTransformationsAsync(transformations, token);

            var transformedElements = new Dictionary<ISchemaElement, ISchemaElement>();

            foreach (var transformedElement in elementsTransformations)
            {
                var transformationResponse = transformationResult[transformedElement.Transformation];
                // Result is used when there is no error, or when the command is blank. Only an
                // error paired with a non-blank command gives an empty string.
                var transformedValue = string.IsNullOrEmpty(transformationResponse.Error)
                                            ? transformationResponse.Result
                                            : string.IsNullOrWhiteSpace(transformedElement.Transformation.Command)
                                                ? transformationResponse.Result
                                                : string.Empty;
                var newElement = transformedElement.Element.Clone(
                    null,
                    new Optional<string>(transformedValue),
                    new Optional<string>(transformedElement.Transformation.Command));
                transformedElements.Add(transformedElement.Element, newElement);
            }

            return transformedElements;
        }

        /// <summary>
        /// Cancellation that surfaces as TaskCanceledException is swallowed. Replacement happens
        /// only after the await, so a cancelled call leaves every SourceElement unchanged. Matches
        /// without a transformation, and matches whose element is missing from the result map, keep
        /// their element.
        /// </summary>
        public static async Task TransformElementsAsync(
            this IValueTransformationService service,
            SchemaMatchingElement[] elementsWithPopulatedValues,
            CancellationToken token)
        {
            try
            {
                var elementsTransformations = elementsWithPopulatedValues
                                                .Where(e => !string.IsNullOrWhiteSpace(e.SourceElement.Transformation))
                                                .Select(m => new SchemaElementTransformation(
                                                        m.SourceElement,
                                                        m.SourceElement.Transformation!))
                                                .ToArray();
                if (elementsTransformations.Length == 0)
                {
                    return;
                }

                var transformedElements = await service.TransformElementsAsync(elementsTransformations, token);

                elementsWithPopulatedValues.ForEach(m =>
                {
                    if (transformedElements.TryGetValue(m.SourceElement, out var updatedElement))
                    {
                        m.SourceElement = updatedElement;
                    }
                });
            }
            catch (TaskCanceledException)
            {
            }
        }
    }
}
