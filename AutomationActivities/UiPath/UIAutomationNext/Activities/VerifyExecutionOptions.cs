/*
 * Groups the settings used to verify an activity's execution against a target element: target,
 * verify mode, retry, timeout and display name. ExpandableObjectConverter lets it appear as a
 * nested, expandable property. Its custom type descriptor drops Mode from the property list when
 * the IsVerifyElementEnabled extension returns false. The design-time flag lives in a lazily
 * created VerifyExecutionOptionsDesignContext, which is neither browsable nor serialized.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Activities.Extensions;
using UIAutomationNextResources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Scope for verify element exists
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
[LocalizedDescription(nameof(UIAutomationNextResources.PropertyVerifyExecutionDescription))]
public class VerifyExecutionOptions : ICustomTypeDescriptor
{
    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyTarget))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyTargetDescription))]
    [DefaultValue(null)]
    public TargetAnchorable? Target { get; set; }

    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyVerifyMode))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyVerifyModeDescription))]
    [DefaultValue(null)]
    public NVerifyMode Mode { get; set; }

    [BrowsableAttribute(false)]
    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyDelayBefore))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyDelayBeforeDescription))]
    [DefaultValue(null)]
    public InArgument<double> DelayBefore { get; set; }

    /// <summary>
    /// Starts as an empty argument object rather than null, so a new instance always has an
    /// argument ready to be filled; Timeout below does the same.
    /// </summary>
    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyRetry))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyRetryDescription))]
    [NextArgumentSetting("VerifyExecutionRetry")]
    [DefaultValue(null)]
    public InArgument<bool> Retry { get; set; } = new InArgument<bool>();

    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyTimeout))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyVerifyTimeoutDescription))]
    [NextArgumentSetting("VerifyExecutionTimeout")]
    [DefaultValue(null)]
    public InArgument<double> Timeout { get; set; } = new InArgument<double>();

    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyDisplayName))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyDisplayNameDescription))]
    public string? DisplayName { get; set; }

    /// <summary>
    /// Hidden from the grid and defaults to false, so it is written to the workflow only when set
    /// to true.
    /// </summary>
    [BrowsableAttribute(false)]
    [DefaultValue(false)]
    public bool IsLoose { get; set; } = false;

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal VerifyExecutionOptionsDesignContext DesignContext
    {
        // Created on first read, so callers never get null; setting null just makes the next read
        // create a fresh context.
        get => _designContext ??= new VerifyExecutionOptionsDesignContext();
        set => _designContext = value;
    }

    private VerifyExecutionOptionsDesignContext? _designContext;
    #region Custom Type Descriptor
    /// <summary>
    /// Each descriptor member calls TypeDescriptor with noCustomTypeDesc set to true, so it reads
    /// the type's own metadata instead of recursing into this descriptor.
    /// </summary>
    public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
    public string GetClassName() => TypeDescriptor.GetClassName(this, true);
    public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
    public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
    public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
    public PropertyDescriptor GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
    public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
    public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
    /// <summary>
    /// The attribute filter is not forwarded, so both overloads return all events.
    /// </summary>
    public EventDescriptorCollection GetEvents(Attribute[]? attributes) => TypeDescriptor.GetEvents(this, true);
    public PropertyDescriptorCollection GetProperties() => FilterProperties(TypeDescriptor.GetProperties(this, true));
    /// <summary>
    /// TypeDescriptor applies the attribute filter first, then Mode is filtered out of that result.
    /// </summary>
    public PropertyDescriptorCollection GetProperties(Attribute[]? attributes) => FilterProperties(TypeDescriptor.GetProperties(this, attributes, true));
    /// <summary>
    /// Returns this, so every property value is read from and written to this options object.
    /// </summary>
    public object GetPropertyOwner(PropertyDescriptor? pd) => this;
    private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
    {
        var filteredProperties = new PropertyDescriptorCollection(Array.Empty<PropertyDescriptor>());

        foreach (PropertyDescriptor prop in input)
        {
            // Example: with verify element disabled, Target, Retry, Timeout and DisplayName stay
            // listed but Mode is removed; no other property is ever dropped.
            if (prop.Name == nameof(Mode) && !this.IsVerifyElementEnabled())
            {
                continue;
            }
            filteredProperties.Add(prop);
        }

        return filteredProperties;
    }

    #endregion
}
