/*
 * Builds a WaitUiElementAppear with only the shared TargetActivityFactory defaults, marked for
 * Win32 and Uwp filtering.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    [ActivityFiltering(
        ActivityFilterType.Win32
        | ActivityFilterType.Uwp
    )]
    public sealed class WaitUiElementAppearFactory : TargetActivityFactory<WaitUiElementAppear>
    {
    }
}
