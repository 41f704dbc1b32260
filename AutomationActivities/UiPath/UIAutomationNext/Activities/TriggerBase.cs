/*
 * Base for UI triggers that watch a target and fire when an event occurs. The constructor copies
 * validation constraints onto the activity. CacheMetadata resolves the target, registers its
 * arguments and the monitor variable, and runs validation. StartMonitor builds a runtime context,
 * asks the derived class for a monitor through CreateMonitor and stores it per instance;
 * StopMonitor disposes that monitor and clears it. The custom type descriptor passes properties
 * through a filter that sets SchedulingMode and Enabled browsable only when
 * IsSchedulingModeAvailable is true.
 */
using System.Activities;
using System.ComponentModel;
using System.Activities.Validation;
using UiPath.Core;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Triggers;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.Platform.Triggers;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.SyncObjects;
using UIAutomationNextResources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[BrowsableAttribute(false)]
[SyncObjectsMetadata(typeof(SyncTargetBaseMetadataProvider))]
public abstract class TriggerBase<T> : InterruptibleTriggerBase<T>, ITargetBase, ITriggerBase, ICustomTypeDescriptor
    where T : TriggerArgs
{
    private readonly Lazy<IActivityValidationService?> _activityValidation;
    private readonly Lazy<IEventMonitorFactory> _eventMonitorFactory;
    private readonly TargetCommonLogic _targetCommonLogic;
    /// <summary>
    /// Holds the live monitor per running instance, because an activity object is shared by all its
    /// executions; it must be registered in CacheMetadata before StartMonitor and StopMonitor can
    /// use it.
    /// </summary>
    private readonly Variable<IDisposable?> _monitorVariable;

    protected TriggerBase()
        : this(null)
    {
    }
    /// <summary>
    /// Every constraint the validation service returns for this activity is copied into
    /// Constraints, so it runs whenever the workflow is validated.
    /// </summary>
    internal TriggerBase(IServiceResolver? serviceResolver)
    {
        _monitorVariable = new Variable<IDisposable?>();
        _activityValidation = RuntimeHelper.CreateService<IActivityValidationService>(serviceResolver);

        _eventMonitorFactory = RuntimeHelper.CreateService<IEventMonitorFactory>(serviceResolver);
        _targetCommonLogic = new TargetCommonLogic(serviceResolver);
        foreach (var constraint in _activityValidation.Value.GetConstraints(this))
        {
            Constraints.Add(constraint);
        }
    }

    /// <summary>
    /// Hides the base property only to attach localized category, name and description; the value
    /// is still stored by the base class.
    /// </summary>
    [LocalizedCategory(nameof(UIAutomationNextResources.CategoryOptions))]
    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertySchedulingMode))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertySchedulingModeDescription))]
    public new TriggerActionSchedulingMode SchedulingMode
    {
        get => base.SchedulingMode;
        set => base.SchedulingMode = value;
    }

    /// <summary>
    /// Hidden here, but FilterProperties replaces this Browsable value with
    /// IsSchedulingModeAvailable.
    /// </summary>
    [BrowsableAttribute(false)]
    public override bool Enabled
    {
        get => base.Enabled;
        set => base.Enabled = value;
    }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public InArgument<bool> ContinueOnError { get; set; }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public InArgument<double> Timeout { get; set; }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public InArgument<double> DelayAfter { get; set; }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public InArgument<double> DelayBefore { get; set; }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public InArgument<UiElement?> InUiElement { get; set; }

    [LocalizedCategory(nameof(UIAutomationNextResources.CategoryInput))]
    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyTarget))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyTargetDescription))]
    [DefaultValue(null)]
    public TargetAnchorable? Target { get; set; }

    [ScopeIdentifier]
    [BrowsableAttribute(false)]
    [DefaultValue(null)]
    public string? ScopeIdentifier { get; set; }

    [BrowsableAttribute(false)]
    [DefaultValue(null)]
    public InArgument<object>? InScope { get; set; }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool RequiresInitialization { get; set; }
    /// <summary>
    /// Decides whether SchedulingMode and Enabled appear in the property grid; it is not serialized
    /// with the workflow.
    /// </summary>
    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsSchedulingModeAvailable { get; set; }

    [BrowsableAttribute(false)]
    [DefaultValue(NActivityVersion.UnSpecified)]
    public NActivityVersion Version { get; set; }

    [BrowsableAttribute(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceRefreshView { get; set; }

    public IReadOnlyList<string> GetObjectReferences() => HasObjectReferences.GetReferences(Target);
    public IReadOnlyList<string> GetSupportedContent() => ObjectRepositoryTargetData.CompatibleContentNames;
    /// <summary>
    /// Returns false when Target is null, because a null result is not true.
    /// </summary>
    public bool HasContent() => Target?.HasObjectLibraryContent() is true;

    /// <summary>
    /// The key is ignored: every key yields the identity built from InScope and ScopeIdentifier,
    /// together with the names of those two properties.
    /// </summary>
    public virtual ScopeIdentity GetScopeIdentityByKey(string key) => new()
    {
        InScope = InScope,
        ScopeIdentifier = ScopeIdentifier,
        InScopePropertyName = nameof(InScope),
        ScopeIdentifierPropertyName = nameof(ScopeIdentifier),
    };

    /// <summary>
    /// Each derived trigger starts watching here and calls sendTrigger with its args for each
    /// event; the returned monitor is disposed when the trigger stops.
    /// </summary>
    internal abstract IEventMonitor CreateMonitor(NativeActivityContext context, IEventMonitorFactory factory, IRuntimeContext runtimeContext, Action<T> sendTrigger);

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        // Resolved before the base and target metadata run, so the resolved instance is the one
        // whose arguments get registered and validated.
        Target = RuntimeHelper.Resolve(Target);
        base.CacheMetadata(metadata);
        Target?.CacheMetadata(metadata);
        // Without this registration the runtime rejects the Get and Set calls on _monitorVariable
        // in StartMonitor and StopMonitor.
        metadata.AddImplementationVariable(_monitorVariable);
        // Validation is skipped when the service resolved to null.
        _activityValidation.Value?.Validate(metadata, this);
    }

    protected sealed override void StartMonitor(NativeActivityContext context, Action<T> sendTrigger)
    {
        // Built before the monitor so the derived class receives the target's runtime context.
        var runtimeContext = GetRuntimeContext(context);
        var monitor = CreateMonitor(context, _eventMonitorFactory.Value, runtimeContext, sendTrigger);
        // Stored per instance so StopMonitor finds and disposes this exact monitor.
        _monitorVariable.Set(context, monitor);
    }

    protected sealed override void StopMonitor(ActivityContext context)
    {
        // Base stop runs first, then the monitor is disposed; setting the variable to null keeps a
        // second stop from disposing it again.
        base.StopMonitor(context);
        _monitorVariable.Get(context)?.Dispose();
        _monitorVariable.Set(context, null);
    }

    internal IRuntimeContext GetRuntimeContext(NativeActivityContext context)
    {
        // Wraps the workflow context and uses this trigger's default request; derived triggers
        // reach it through internal access.
        return _targetCommonLogic.GetRuntimeContext(context.AsWrapper(), this.GetDefaultRuntimeContextRequest());
    }

    #region Custom Type Descriptor

    /// <summary>
    /// Each descriptor member calls TypeDescriptor with noCustomTypeDesc set to true, which reads
    /// the type's own metadata instead of calling back into this descriptor without end.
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
    public PropertyDescriptorCollection GetProperties(Attribute[]? attributes) => FilterProperties(TypeDescriptor.GetProperties(this, attributes, true));
    /// <summary>
    /// Returns this for every descriptor, so property values are read from and written to this
    /// activity.
    /// </summary>
    public object GetPropertyOwner(PropertyDescriptor? pd) => this;
    private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
    {
        var filteredProperties = new PropertyDescriptorCollection(Array.Empty<PropertyDescriptor>());

        foreach (PropertyDescriptor prop in input)
        {
            // A derived class drops a property by returning false; dropped properties are skipped
            // before the scheduling check.
            if (!CustomTypeDescriptorFilterProperty(prop))
            {
                continue;
            }

            // SchedulingMode and Enabled get a copied descriptor whose Browsable is
            // IsSchedulingModeAvailable; for example, when it is false both vanish from the grid,
            // while every other property is added unchanged.
            filteredProperties.Add(prop.Name == nameof(SchedulingMode) || prop.Name == nameof(Enabled)
                ? TypeDescriptor.CreateProperty(prop.ComponentType, prop, new BrowsableAttribute(IsSchedulingModeAvailable))
                : prop);
        }

        return filteredProperties;
    }

    /// <summary>
    /// Never removes a property; Browsable on SchedulingMode and Enabled is set to match
    /// IsSchedulingModeAvailable by FilterProperties.
    /// </summary>
    protected virtual bool CustomTypeDescriptorFilterProperty(PropertyDescriptor prop)
    {
        return true;
    }

    #endregion

    /// <summary>
    /// Explicit implementation maps the interface's DisplayName onto the activity's base
    /// DisplayName.
    /// </summary>
    string? ITargetBase.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }
}
