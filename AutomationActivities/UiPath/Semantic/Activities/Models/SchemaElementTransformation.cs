/*
 * Pairs a schema element with a ValueTransformation built from the element's identifier, the given
 * command and the element's RawValue at construction time.
 */
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaElementTransformation
{
    public SchemaElementTransformation(ISchemaElement element, string transformationCommand)
    {
        Element = element;
        Transformation = new ValueTransformation(Element.GetIdentifier(), transformationCommand, Element.RawValue);
    }

    public ISchemaElement Element { get; }
    public ValueTransformation Transformation { get; }
}
