/*
 * Supplies an ActivityBaseFactory for NGetAttribute with no added members, tagged by
 * ActivityFilteringAttribute with the DesktopWeb filter type.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityFactory
{
    [ActivityFilteringAttribute(ActivityFilterType.DesktopWeb)]
    public class NGetAttributeFactory : ActivityBaseFactory<NGetAttribute>
    {
    }
}
