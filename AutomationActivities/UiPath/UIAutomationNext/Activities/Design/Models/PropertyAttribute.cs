using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// An attribute for one named property of a type, with the studio profile and portable filter it
/// applies under.
/// </summary>
internal class PropertyAttribute : IAttribute
{
    public PropertyAttribute(Type type, string propertyName, Attribute attribute, StudioProfile profile = StudioProfile.Any, PortableFilter portableFilter = PortableFilter.None)
    {
        Type = type;
        PropertyName = propertyName;
        Attribute = attribute;
        Profile = profile;
        PortableFilter = portableFilter;
    }

    public Type Type { get; }

    public string PropertyName { get; }

    public Attribute Attribute { get; }

    public StudioProfile Profile { get; }

    public PortableFilter PortableFilter { get; }
}
