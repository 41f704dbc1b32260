namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// What the attribute picker of a column offers, by index: the element's text or one of its attributes.
/// </summary>
internal enum ExtractorType
{
    Text,
    Attr,
}
