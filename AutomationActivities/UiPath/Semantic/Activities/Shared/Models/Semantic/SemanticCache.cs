/*
 * Holds the semantic elements built from one schema, or only an error message when there is no
 * usable schema. The schema constructor turns each raw element into a semantic element through the
 * factory. It then keeps two filtered views of that list: interactive elements whose type counts
 * as input, and text elements. The error constructor leaves Schema null and all three collections
 * empty, so callers can enumerate them without null checks.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Shared.Models.Semantic;

internal class SemanticCache : ISemanticCache
{
    public SemanticCache(Schema schema)
    {
        Schema = schema ?? throw new ArgumentNullException(nameof(schema));
        // A schema whose RawElements is null gives empty collections instead of failing.
        Elements = (schema.RawElements?.Cast<IRawUiNodeElement>() ?? Array.Empty<IRawUiNodeElement>())
            .Select(SemanticElementFactory.CreateSemanticElement)
            .ToList();
        InputElements = Elements
            .OfType<ISemanticInteractiveElement>()
            .Where(e => e.ElementType.IsInput())
            .ToList();
        TextElements = Elements
            .OfType<ISemanticTextElement>()
            .ToList();
    }

    public SemanticCache(string errorMessage)
    {
        if (string.IsNullOrWhiteSpace(errorMessage))
        {
            throw new ArgumentException(nameof(errorMessage));
        }

        ErrorMessage = errorMessage;
        Elements = Array.Empty<ISemanticElement>();
        InputElements = Array.Empty<ISemanticInteractiveElement>();
        TextElements = Array.Empty<ISemanticTextElement>();
    }

    public string ErrorMessage { get; }

    public Schema Schema { get; }

    public IReadOnlyCollection<ISemanticElement> Elements { get; }

    public IReadOnlyCollection<ISemanticInteractiveElement> InputElements { get; }

    public IReadOnlyCollection<ISemanticTextElement> TextElements { get; }
}
