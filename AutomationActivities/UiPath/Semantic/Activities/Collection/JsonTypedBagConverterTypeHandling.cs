/*
 * Converter mode choice; All is 0 and so the default, and OnlyDecorated is 1.
 */
namespace UiPath.Semantic.Activities.Collection;

internal enum JsonTypedBagConverterTypeHandling
{
    All,
    OnlyDecorated
}
