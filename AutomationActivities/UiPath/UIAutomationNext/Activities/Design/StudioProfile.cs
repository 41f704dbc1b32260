/*
 * Enum of Studio profile kinds: Normal, Business and Any.
 */
namespace UiPath.UIAutomationNext.Activities.Design
{
    internal enum StudioProfile
    {
        Normal,
        Business,
        Any
    }
}
