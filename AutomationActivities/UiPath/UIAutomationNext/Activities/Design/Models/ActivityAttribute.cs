/*
 * Pairs one attribute for an activity type with the Studio profile and portable filter that limit
 * where it applies; profile and filter default to Any and None.
 */
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal class ActivityAttribute : IAttribute
{
    public ActivityAttribute(Attribute attribute, StudioProfile profile = StudioProfile.Any, PortableFilter portableFilter = PortableFilter.None)
    {
        Attribute = attribute;
        Profile = profile;
        this.PortableFilter = portableFilter;
    }

    public Attribute Attribute { get; }

    public StudioProfile Profile { get; }

    public PortableFilter PortableFilter { get; set; }
}
