/*
 * Selects a font weight: Normal, which is 0 and the default, or Bold.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Enums
{
    internal enum FontWeightType
    {
        Normal,
        Bold
    }
}
