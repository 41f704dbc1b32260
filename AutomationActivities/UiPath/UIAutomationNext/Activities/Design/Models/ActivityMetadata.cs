/*
 * Builds, through chained calls, the design-time description of one activity: its designer, its
 * factory and two lists of attributes, one for the type itself and one keyed by property name.
 * Every builder method either sets a value or appends an entry, then returns the same instance so
 * calls can be chained. Nothing is merged or removed, so repeating a call adds another entry.
 * Property attributes take their owning type from Activity at the moment they are added, so the
 * activity must be set first. The generic wrapper sets the activity in its constructor and adds
 * compile-time limits on designer, view model and factory types, forwarding everything to a
 * private non-generic instance.
 */
using System.Activities;
using System.Activities.DesignViewModels;
using System.Activities.Presentation;
using System.Activities.Presentation.PropertyEditing;
using System.ComponentModel;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal class ActivityMetadata : IActivityMetadata
{
    /// <summary>
    /// Type-level attributes, kept in the order they were added; category, color, card info, view
    /// model and the portable display name and description all land here.
    /// </summary>
    private readonly List<ActivityAttribute> _attributes = new List<ActivityAttribute>();
    /// <summary>
    /// Per-property attributes; each entry records the owning type, the property name, and the
    /// profile and portable filter it applies under.
    /// </summary>
    private readonly List<PropertyAttribute> _propertyAttributes = new List<PropertyAttribute>();

    /// <summary>
    /// Null until WithActivity runs; property methods called before that pass a null owner to each
    /// PropertyAttribute they create.
    /// </summary>
    public Type Activity { get; private set; }

    public Type Designer { get; private set; }

    public Type Factory { get; private set; }

    public IEnumerable<PropertyAttribute> PropertyAttributes => _propertyAttributes;

    public IEnumerable<ActivityAttribute> TypeAttributes => _attributes;

    public ActivityMetadata WithDesigner(Type designerType)
    {
        Designer = designerType;
        return this;
    }

    public ActivityMetadata WithActivity(Type activityType)
    {
        Activity = activityType;
        return this;
    }

    public ActivityMetadata WithFactory(Type typeOfFactory)
    {
        Factory = typeOfFactory;
        return this;
    }

    public ActivityMetadata WithCategory(string category)
    {
        _attributes.Add(new ActivityAttribute(new CategoryAttribute(category), StudioProfile.Any, PortableFilter.None));
        return this;
    }

    /// <summary>
    /// Names the view model that the host builds to show the activity's properties.
    /// </summary>
    public ActivityMetadata WithViewModel(Type viewModelType)
    {
        return Add(new ViewModelClassAttribute(viewModelType));
    }

    /// <summary>
    /// Adds an ActivityInfoAttribute that carries only the color; AsCard adds a separate one, so
    /// calling both leaves two such entries.
    /// </summary>
    public ActivityMetadata WithColor(string color)
    {
        var activityInfo = new ActivityInfoAttribute
        {
            Color = color
        };

        _attributes.Add(new ActivityAttribute(activityInfo, StudioProfile.Any, PortableFilter.None));
        return this;
    }

    /// <summary>
    /// Hides the property only under the given profile, by adding BrowsableAttribute.No with the
    /// filter left at None.
    /// </summary>
    public ActivityMetadata Hide(string propertyName, StudioProfile profile)
    {
        return Add(propertyName, BrowsableAttribute.No, profile);
    }

    public ActivityMetadata HideOnPortable(string propertyName)
    {
        return Add(propertyName, BrowsableAttribute.No, portableFilter: PortableFilter.IsPortable);
    }

    public ActivityMetadata HideOnNonPortable(string propertyName)
    {
        return Add(propertyName, BrowsableAttribute.No, portableFilter: PortableFilter.IsNonPortable);
    }

    /// <summary>
    /// Unlike the other overloads, this entry is keyed to targetType rather than Activity, so it
    /// can hide a property of a type other than the activity.
    /// </summary>
    public ActivityMetadata HideOnPortable(Type targetType, string propertyName)
    {
        return Add(targetType, propertyName, BrowsableAttribute.No, portableFilter: PortableFilter.IsPortable);
    }

    public ActivityMetadata WithCategoryOnPortable(string propertyName, string resourceKey)
    {
        return Add(propertyName, new LocalizedCategoryAttribute(resourceKey), portableFilter: PortableFilter.IsPortable);
    }

    /// <summary>
    /// Registers the editor with PropertyValueEditor as its base type, under the given profile.
    /// </summary>
    public ActivityMetadata WithEditor(Type editorType, string propertyName, StudioProfile profile = StudioProfile.Any)
    {
        return Add(propertyName, new EditorAttribute(editorType, typeof(PropertyValueEditor)), profile);
    }

    /// <summary>
    /// Adds two entries for the same property, Browsable Yes and then ReadOnly Yes, so the property
    /// stays visible but cannot be edited.
    /// </summary>
    public ActivityMetadata WithNonEditableProperty(string propertyName, StudioProfile profile = StudioProfile.Any)
    {
        Add(propertyName, BrowsableAttribute.Yes, profile);
        Add(propertyName, ReadOnlyAttribute.Yes, profile);
        return this;
    }

    public ActivityMetadata WithDisplayNameOnPortable(string resourceKey)
    {
        return Add(new LocalizedDisplayNameAttribute(resourceKey), portableFilter: PortableFilter.IsPortable);
    }

    public ActivityMetadata WithDescriptionOnPortable(string resourceKey)
    {
        return Add(new LocalizedDescriptionAttribute(resourceKey), portableFilter: PortableFilter.IsPortable);
    }

    /// <summary>
    /// Marks the activity as a card with a single ActivityInfoAttribute that holds the color, the
    /// card information provider type and IsCard set to true.
    /// </summary>
    internal ActivityMetadata AsCard(string color, Type type)
    {
        var activityInfo = new ActivityInfoAttribute
        {
            Color = color,
            CardInformationProvider = type,
            IsCard = true
        };

        _attributes.Add(new ActivityAttribute(activityInfo, StudioProfile.Any, PortableFilter.None));
        return this;
    }

    /// <summary>
    /// Keys the entry to the current Activity; with the defaults it applies under profile Any and
    /// filter None.
    /// </summary>
    private ActivityMetadata Add(
        string propertyName,
        Attribute attribute,
        StudioProfile profile = StudioProfile.Any,
        PortableFilter portableFilter = PortableFilter.None)
    {
        _propertyAttributes.Add(new PropertyAttribute(Activity, propertyName, attribute, profile, portableFilter));
        return this;
    }

    private ActivityMetadata Add(
        Type type,
        string propertyName,
        Attribute attribute,
        StudioProfile profile = StudioProfile.Any,
        PortableFilter portableFilter = PortableFilter.None)
    {
        _propertyAttributes.Add(new PropertyAttribute(type, propertyName, attribute, profile, portableFilter));
        return this;
    }

    /// <summary>
    /// Type-level counterpart of the property overloads, used for the view model and for the
    /// portable display name and description.
    /// </summary>
    private ActivityMetadata Add(
        Attribute attribute,
        StudioProfile profile = StudioProfile.Any,
        PortableFilter portableFilter = PortableFilter.None)
    {
        _attributes.Add(new ActivityAttribute(attribute, profile, portableFilter));
        return this;
    }
}

/// <summary>
/// Typed front for ActivityMetadata. The constructor fixes Activity to TActivity, so property
/// methods always have an owner. The generic constraints reject designer, view model or factory
/// types of the wrong kind at compile time.
/// </summary>
internal class ActivityMetadata<TActivity> : IActivityMetadata
    where TActivity : Activity
{
    /// <summary>
    /// All state lives here; the properties below read straight through and return the backing
    /// lists themselves, not copies.
    /// </summary>
    private readonly ActivityMetadata _backingActivityMetadata = new ActivityMetadata();

    public Type Activity => _backingActivityMetadata.Activity;

    public Type Designer => _backingActivityMetadata.Designer;

    public Type Factory => _backingActivityMetadata.Factory;

    public IEnumerable<PropertyAttribute> PropertyAttributes => _backingActivityMetadata.PropertyAttributes;

    public IEnumerable<ActivityAttribute> TypeAttributes => _backingActivityMetadata.TypeAttributes;

    public ActivityMetadata()
    {
        _backingActivityMetadata.WithActivity(typeof(TActivity));
    }

    public ActivityMetadata<TActivity> WithDesigner<T>()
        where T : ActivityDesigner
    {
        _backingActivityMetadata.WithDesigner(typeof(T));
        return this;
    }

    public ActivityMetadata<TActivity> WithCategory(string category)
    {
        _backingActivityMetadata.WithCategory(category);
        return this;
    }

    public ActivityMetadata<TActivity> WithViewModel<T>()
        where T : DesignPropertiesViewModel
    {
        _backingActivityMetadata.WithViewModel(typeof(T));
        return this;
    }

    public ActivityMetadata<TActivity> WithColor(string color)
    {
        _backingActivityMetadata.WithColor(color);
        return this;
    }

    public ActivityMetadata<TActivity> WithFactory<T>()
        where T : IActivityTemplateFactory<TActivity>
    {
        _backingActivityMetadata.WithFactory(typeof(T));
        return this;
    }

    public ActivityMetadata<TActivity> WithDisplayNameOnPortable(string resourceKey)
    {
        _backingActivityMetadata.WithDisplayNameOnPortable(resourceKey);
        return this;
    }

    public ActivityMetadata<TActivity> WithDescriptionOnPortable(string resourceKey)
    {
        _backingActivityMetadata.WithDescriptionOnPortable(resourceKey);
        return this;
    }

    public ActivityMetadata<TActivity> Hide(string propertyName, StudioProfile profile)
    {
        _backingActivityMetadata.Hide(propertyName, profile);
        return this;
    }

    public ActivityMetadata<TActivity> HideOnPortable(string propertyName)
    {
        _backingActivityMetadata.HideOnPortable(propertyName);
        return this;
    }

    public ActivityMetadata<TActivity> HideOnNonPortable(string propertyName)
    {
        _backingActivityMetadata.HideOnNonPortable(propertyName);
        return this;
    }

    /// <summary>
    /// T names the type whose property is hidden on portable; unlike the designer, view model and
    /// factory methods, it has no constraint.
    /// </summary>
    public ActivityMetadata<TActivity> HideOnPortable<T>(string propertyName)
    {
        _backingActivityMetadata.HideOnPortable(typeof(T), propertyName);
        return this;
    }

    public ActivityMetadata<TActivity> WithCategoryOnPortable(string propertyName, string resourceKey)
    {
        _backingActivityMetadata.WithCategoryOnPortable(propertyName, resourceKey);
        return this;
    }

    /// <summary>
    /// T is the editor type and is not constrained here.
    /// </summary>
    public ActivityMetadata<TActivity> WithEditor<T>(string propertyName, StudioProfile profile = StudioProfile.Any)
    {
        _backingActivityMetadata.WithEditor(typeof(T), propertyName, profile);
        return this;
    }

    public ActivityMetadata<TActivity> WithNonEditableProperty(string propertyName, StudioProfile profile = StudioProfile.Any)
    {
        _backingActivityMetadata.WithNonEditableProperty(propertyName, profile);
        return this;
    }

    internal ActivityMetadata<TActivity> AsCard(string color, Type type)
    {
        _backingActivityMetadata.AsCard(color, type);
        return this;
    }
}
