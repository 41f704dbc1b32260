/*
 * Card description for target-app items. It reports no default variable name and leaves the rest
 * of the card behaviour to BaseCardInfo.
 */
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Themes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities.Design.Business;

namespace UiPath.UIAutomationNext.Activities.Design.Business
{
    class AppCardInfo : BaseCardInfo<ITargetApp>
    {
        public override string DefaultVariableName => null;
    }
}
