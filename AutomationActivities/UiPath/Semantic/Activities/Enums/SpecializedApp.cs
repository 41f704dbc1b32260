/*
 * Specialized application kinds: None, Adobe, Excel, Word, GoogleSheets or PowerPoint.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum SpecializedApp
    {
        None,
        Adobe,
        Excel,
        Word,
        GoogleSheets,
        PowerPoint
    }
}
