/*
 * Backs the designer panel of a UI automation activity and decides whether the panel can be used
 * at all. The public InitializeAsync resolves the service resolver through the platform
 * initializer before base initialization runs, because InitializeModelAsync reads Resolver to
 * fetch the logger, initialization, environment, dispatcher and project-settings services.
 * InitializeRulesAsync then asks the initialization service for a compatibility result. A
 * compatible result lets subclasses add their rules and properties; any other result hides the
 * properties and shows a warning, plus an install button when the extension is missing. The
 * RegisterRule helpers tie rules to property changes, registering each rule name only once.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;

using System;
using System.Activities.DesignViewModels;
using System.Activities.ViewModels;
using System.Activities.ViewModels.DesignProperties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Core;

using Extensions;

using Logger;

using Properties;

using PropertySettings;

using Services;
using Services.Contracts;

using ViewModels;

using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Contracts;

using static UiPath.UIAutomationNext.Activities.Design.Extensions.InitializationResultExtensions;
using static UiPath.UIAutomationNext.Enums.NBrowserTypeExtensions;
using static UiPath.UIAutomationNext.Extensions.IPlatformInfoExtensions;
using static UiPath.UIAutomationNext.Activities.Extensions.ActivityOptionsExtensions;
using static UiPath.UIAutomationNext.Extensions.ActivityOptionsTypeExtensions;

/// <summary>
/// Subclasses override the protected ConfigureRulesAsync, ConfigurePropertiesAsync and
/// InitializeAsync hooks rather than the overridden framework methods.
/// </summary>
internal abstract class BaseActivityViewModel : DesignPropertiesViewModel
{
    private readonly IPlatformInitializer _uiaServicesInitializer;
    /// <summary>
    /// Rule names already passed to Rule; a second registration under the same name is ignored.
    /// </summary>
    private readonly HashSet<string> _definedRules = [];
    private readonly IDesignServices _designServices;
    /// <summary>
    /// Stays null until InitializeModelAsync runs, so GetPlaceholder calls made before then would
    /// throw.
    /// </summary>
    private UiPath.UIAutomationNext.Contracts.IProjectSettingsService _projectSettingsService;

    protected BaseActivityViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
        : base(services)
    {
        // Only the initializer is null-checked here; services goes straight to the base
        // constructor.
        _uiaServicesInitializer = platformInitializer ?? throw new ArgumentNullException(nameof(platformInitializer));
        _designServices = services;
    }

    /// <summary>
    /// Hidden by default and made visible by InitializeRulesAsync only when the platform result is
    /// not Compatible or DifferentExtension.
    /// </summary>
    [LocalizedDisplayName("InfoCaption")]
    [NotMappedProperty]
    [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 0, ColumnIdx = 0)]
    public DesignProperty IncompatibleMessage { get; set; }

    /// <summary>
    /// Shown only for the MissingExtension result, where a rule on its Value opens the extension
    /// install.
    /// </summary>
    [LocalizedDisplayName("SWInstallExtensionActionButton")]
    [NotMappedProperty]
    [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 1, ColumnIdx = 0)]
    [WidgetType("ActionButton")]
    public DesignProperty InstallExtensionButton { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInputOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyInUIElement))]
    [LocalizedDescription(nameof(Resources.PropertyInUIElementDescription))]
    [DefaultValue(null)]
    [DesignProperty(RowIdx = 100, ColumnIdx = 0)]
    public virtual DesignInArgument<UiElement> InUiElement { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInputOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyOutUIElement))]
    [LocalizedDescription(nameof(Resources.PropertyOutUIElementDescription))]
    [DefaultValue(null)]
    [DesignProperty(RowIdx = 100, ColumnIdx = 1)]
    public virtual DesignOutArgument<UiElement> OutUiElement { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryTimings))]
    [LocalizedDisplayName(nameof(Resources.PropertyTimeout))]
    [LocalizedDescription(nameof(Resources.PropertyTimeoutDescription))]
    [DesignProperty(RowIdx = 1, ColumnIdx = 0)]
    public virtual DesignInArgument<double> Timeout { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyContinueOnError))]
    [LocalizedDescription(nameof(Resources.PropertyContinueOnErrorDescription))]
    [DesignProperty(RowIdx = 100, ColumnIdx = 1)]
    [WidgetType("NullableBoolean")]
    public virtual DesignInArgument<bool> ContinueOnError { get; set; }

    /// <summary>
    /// Replaced in InitializeModelAsync by a dispatcher built around base.Dispatcher;
    /// ModelItemOnPropertyChanged uses this one.
    /// </summary>
    public IViewModelDispatcher Dispatcher { get; internal set; }

    public IServiceResolver Resolver { get; private set; }

    protected IActivityOptions ActivityOptions { get; private set; }

    protected ITaggedLogger Logger { get; set; }

    protected IInitializationService InitializationService { get; private set; }

    protected IEnvironmentService EnvironmentService { get; private set; }

    protected UiPath.UIAutomationNext.Contracts.IProjectSettingsService ProjectSettingsService => _projectSettingsService;

    /// <summary>
    /// When no name is given, CallerArgumentExpression makes the name the argument's source text,
    /// e.g. passing OnInstallExtensionClicked yields "OnInstallExtensionClicked". The negation of
    /// skipInitialization is passed as Rule's third argument.
    /// </summary>
    public void RegisterRule(Func<Task> ruleExecutor, bool skipInitialization = true, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        // Returning early keeps one rule per name, so repeated calls (for example from a re-run
        // hook) add nothing.
        if (_definedRules.Contains(ruleName))
            return;
        Rule(ruleName, ruleExecutor, !skipInitialization);
        _definedRules.Add(ruleName);
    }

    public void RegisterRule(Action ruleExecutor, bool skipInitialization = true, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        if (_definedRules.Contains(ruleName))
            return;
        Rule(ruleName, ruleExecutor, !skipInitialization);
        _definedRules.Add(ruleName);
    }

    /// <summary>
    /// Shorthand that binds the rule to the source's "Value" property.
    /// </summary>
    public void RegisterRuleForProperty(object source, Action ruleExecutor, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        RegisterRuleForProperty(source, "Value", ruleExecutor, ruleName);
    }

    public void RegisterRuleFor(IEnumerable<object> sources, Action ruleExecutor, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        RegisterRuleFor(sources, "Value", ruleExecutor, ruleName);
    }

    public void RegisterRuleForProperty(object source, string propertyName, Action ruleExecutor, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        RegisterRuleFor([source], propertyName, ruleExecutor, ruleName);
    }

    /// <summary>
    /// The key joins the hex hash of the full expression text with its Clamp(20) form, so long
    /// expressions that clamp to the same text still get distinct keys through the hash.
    /// </summary>
    public void RegisterRuleFor(IEnumerable<object> sources, string propertyName, Action ruleExecutor, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        var ruleNameKey = $"{ruleName.GetHashCode():X} - {ruleName.Clamp(20)}";
        // first register the rule, then the dependency    
        RegisterRule(ruleExecutor, ruleName: ruleNameKey);
        // A repeated key skips the rule but still adds these dependencies. An empty sources
        // sequence leaves the rule registered with nothing to trigger it.
        foreach (var source in sources)
            RegisterDependency(source, propertyName, ruleNameKey);
    }

    /// <summary>
    /// Async counterpart bound to "Value", using the same key scheme so duplicates are still
    /// detected.
    /// </summary>
    public void RegisterRuleForProperty(object source, Func<Task> ruleExecutor, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        var ruleNameKey = $"{ruleName.GetHashCode():X} - {ruleName.Clamp(20)}";
        // first register the rule, then the dependency               
        RegisterRule(ruleExecutor, ruleName: ruleNameKey);
        RegisterDependency(source, "Value", ruleNameKey);
    }

    public void RegisterRuleForProperty(object source, string propertyName, Func<Task> ruleExecutor, [CallerArgumentExpression(nameof(ruleExecutor))] string ruleName = "")
    {
        var ruleNameKey = $"{ruleName.GetHashCode():X} - {ruleName.Clamp(20)}";
        // first register the rule, then the dependency               
        RegisterRule(ruleExecutor, ruleName: ruleNameKey);
        RegisterDependency(source, propertyName, ruleNameKey);
    }

    /// <summary>
    /// Action-button properties get a fresh placeholder object instead of being converted from the
    /// incoming strings; every other property uses the base conversion.
    /// </summary>
    public override ValueTask<object> TryConvertPropertyValueAsync(string propertyName, params string[] values)
    {
        var dp = PropertyInitialization.GetPropertyInfo(this, propertyName);
        if (dp.Info?.WidgetType?.WidgetType == "ActionButton")
            return new ValueTask<object>((object)new());
        return base.TryConvertPropertyValueAsync(propertyName, values);
    }

    /// <summary>
    /// Lets callers build a DesignProperty array from a parameter list.
    /// </summary>
    public static DesignProperty[] Props(params DesignProperty[] props) => props;

    protected virtual ValueTask ConfigurePropertiesAsync() => default;

    protected virtual ValueTask ConfigureRulesAsync() => default;

    /// <summary>
    /// Subclass initialization hook, called from InitializeModelAsync only when the platform is
    /// compatible.
    /// </summary>
    protected virtual ValueTask InitializeAsync() => default;

    public override async ValueTask InitializeAsync(IEnumerable<DisplayPropertyValue> activityProperties = null)
    {
        // Must finish before base initialization, because InitializeModelAsync reads Resolver.
        Resolver = await _uiaServicesInitializer.EnsureInitialized(_designServices);
        await base.InitializeAsync(activityProperties);
    }

    protected override async ValueTask InitializeModelAsync()
    {
        try
        {
            // Failures in this block are traced at Error level and rethrown, so a broken model
            // stops initialization.
            PropertyInitialization.Initialize(this);

            // A TargetBase model value gets a reference back to this view model.
            if (ModelItem.GetCurrentValue() is TargetBase target)
                target.SetAssociatedView(this);
            ActivityOptions = ModelItem.ItemType.GetActivityOptions();
            // Keeps the panel's DisplayName in step with later model edits.
            ModelItem.PropertyChanged += ModelItemOnPropertyChanged;
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
            throw;
        }

        Logger = Resolver.Get<ITaggedLoggerFactory>().Create(GetType());
        IPerformanceLogger logPerformance = Logger.GetPerformanceLogger();
        InitializationService = Resolver.Get<IInitializationService>();
        EnvironmentService = Resolver.Get<IEnvironmentService>();
        Dispatcher = Resolver.Get<IDispatcherProvider>().GetDispatcher(base.Dispatcher);
        _projectSettingsService = Resolver.Get<UiPath.UIAutomationNext.Contracts.IProjectSettingsService>();

        // Sets up the warning widget before InitializeRulesAsync might show it.
        ConfigureLocalProperties();

        // Subclass setup runs only on a compatible platform and is timed as a performance step
        // named after the runtime type, e.g. a derived view model's class name.
        if (InitializationService.IsCompatiblePlatform())
        {
            var activityName = GetType().Name;
            logPerformance.StepStart(activityName);
            await InitializeAsync();
            logPerformance.StepEnd(activityName);
        }
    }

    protected override async ValueTask InitializeRulesAsync()
    {
        await base.InitializeRulesAsync();

        // if we have an old extension we will need to intercept that early. If we continue with the initialization, there will be errors
        await InitializationService.InitializeAsync();
        var result = InitializationService.GetInitializationResult();

        // Logger is null-checked, as rule setup may run without InitializeModelAsync having
        // assigned it.
        Logger?.Verbose?.Write($"{result} compatibility");

        var isStudioWeb = UiPath.UIAutomationNext.Services.PlatformInfo.Instance.IsStudioWeb();
        var isPreviewVersion = InitializationService.BrowserType.IsExtensionInPreview();

        // Compatible and DifferentExtension run the rule hook before the property hook. Every
        // other known result hides all properties and shows the message. An unlisted enum value
        // throws.
        switch (result)
        {
            case InitializationResult.Compatible:
            case InitializationResult.DifferentExtension:
                await ConfigureRulesAsync();
                await ConfigurePropertiesAsync();
                break;
            case InitializationResult.MissingExtension:
                PropertyInitialization.SetVisibility(this, false);
                IncompatibleMessage.IsVisible = true;
                // The message text depends on whether this is Studio Web and whether the browser's
                // extension is a preview.
                IncompatibleMessage.Value = result.ToErrorMessage(isStudioWeb, isPreviewVersion);

                // The button needs this converter so its value can be handled as a button press.
                InstallExtensionButton.Converter = ButtonWidgetTypeConverter.Instance;
                InstallExtensionButton.IsVisible = true;
                // The rule is tied to the button's Value, so a click that changes Value opens the
                // install page for the detected browser.
                RegisterRuleForProperty(InstallExtensionButton, OnInstallExtensionClicked);
                break;
            case InitializationResult.Unknown:
            case InitializationResult.InvalidBrowser:
            case InitializationResult.CannotCommunicateWithExtension:
                PropertyInitialization.SetVisibility(this, false);
                IncompatibleMessage.IsVisible = true;
                IncompatibleMessage.Value = result.ToErrorMessage(isStudioWeb, isPreviewVersion);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    protected virtual void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only DisplayName changes matter; all other model property changes are ignored.
        if (e.PropertyName != "DisplayName")
            return;
        // The update is routed through the dispatcher rather than set directly on the raising
        // thread.
        Dispatcher.Invoke(() =>
        {
            DisplayName.Value = ModelItem.GetDisplayName();
        });
    }

    private void OnInstallExtensionClicked()
    {
        // Uses the browser type found by the initialization service, so the install targets that
        // browser.
        Resolver.Get<IExtensionInstallProvider>().OpenExtensionInstall(InitializationService.BrowserType);
    }

    private void ConfigureLocalProperties()
    {
        // Multiline warning styling for the compatibility message.
        IncompatibleMessage.Widget = new TextBlockWidget { Multiline = true, Level = "warning" };
    }

    /// <summary>
    /// Given a section and property name of the project settings, get the placeholder used to autofill the input fields
    /// </summary>
    /// <typeparam name="T">Type of the project setting</typeparam>
    /// <param name="section">The project settings section</param>
    /// <param name="property">The base project setting key (without the .IsEnabled/Placeholder/DefaultValue)</param>
    /// <param name="formatHint">How the project setting value should affect the placeholder</param>
    protected string GetPlaceholder<T>(string section, string property,
        PlaceholderFormatHint formatHint = PlaceholderFormatHint.None)
    {
        return _projectSettingsService.GetPlaceholder<T>(section, property, formatHint);
    }

    /// <summary>
    /// Overload that reads the section and name from a ProjectSetting and forwards to the same
    /// service call.
    /// </summary>
    protected string GetPlaceholder<T>(ProjectSetting<T> projectSetting,
        PlaceholderFormatHint formatHint = PlaceholderFormatHint.None)
    {
        return _projectSettingsService.GetPlaceholder<T>(projectSetting.Section, projectSetting.Name, formatHint);
    }
}
