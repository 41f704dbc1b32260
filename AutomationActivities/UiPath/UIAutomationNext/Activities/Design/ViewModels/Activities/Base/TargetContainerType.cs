/*
 * Two choices for a target's scroll container, each shown in the designer through a localized
 * display-name resource key.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base
{
    internal enum TargetContainerType
    {
        [LocalizedDisplayName("ScrollContainerEntirePage")]
        EntirePage,
        [LocalizedDisplayName("ScrollContainerSpecificContainer")]
        SpecificContainer
    }
}
