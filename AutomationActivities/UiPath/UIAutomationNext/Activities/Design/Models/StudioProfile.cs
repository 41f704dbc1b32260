/*
 * Names the Normal and Business Studio profiles, plus Any.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal enum StudioProfile
{
    Normal,
    Business,
    Any
}
