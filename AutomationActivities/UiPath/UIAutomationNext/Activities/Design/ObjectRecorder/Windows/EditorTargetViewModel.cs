using System.Threading;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Telemetry;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows;

/// <summary>
/// Re-indicates an element of the object library inside its screen's application, outside of any
/// activity: the selection screen is limited to that application and starts from the element's
/// current target.
/// </summary>
internal class EditorTargetViewModel : BaseViewModel
{
    private readonly IObjectReference _objectReference;
    private readonly ITargetApp _targetApp;
    private readonly IServiceResolver _resolver;

    public EditorTargetViewModel(IObjectReference objectReference, ITargetApp targetApp, IServiceResolver resolver)
    {
        _objectReference = objectReference;
        _targetApp = targetApp;
        _resolver = resolver;
    }

    public ITargetAnchorable Target { get; set; }

    public SelectionActivityType SelectionActivityType { get; set; }

    public ITargetDescriptorElement IndicatedElement { get; private set; }

    public IVariablesProvider GetVariablesProvider() => _objectReference.GetVariablesProvider();

    /// <summary>
    /// Opens the selection screen on the screen's application; null when it cannot open or the
    /// user indicates nothing.
    /// </summary>
    public async Task<ISelectionApplicationData> IndicateTargetAsync(IndicateMode mode)
    {
        var provider = _resolver.Get<IDriverDescriptorProvider>();
        var selectionService = _resolver.Get<IUISelectionService>();
        if (provider == null || selectionService == null)
            return null;

        provider.ActivityType = SelectionActivityType;
        provider.VariablesProvider = GetVariablesProvider();
        var application = await provider.GetApplicationDescriptorAsync(_targetApp, true, CancellationToken.None);
        if (application == null)
        {
            _resolver.Get<IWindowService>()?.ShowError(UiPath_UIAutomationNext.OpenApplicationError);
            return null;
        }

        var options = new SelectionOptions
        {
            SelectionMode = SelectionMode.Element,
            AutoClose = true,
            AutoShowEdit = mode is IndicateMode.Edit or IndicateMode.EditAnchor,
            EnableAddAnchor = true,
            EnableChangeAnchor = true,
            Applications = new[] { application },
        };
        return await selectionService.StartSelectionAsync(provider, options);
    }

    public ITargetAnchorable GetTarget(ISelectionApplicationData result) => result?.AsTargetAnchorable();

    public void SetIndicatedElement(ITargetDescriptorElement element)
    {
        IndicatedElement = element;
    }

    /// <summary>
    /// Tells telemetry that an element of the object library was indicated anew (an edit when it
    /// had a target).
    /// </summary>
    public void SendTelemetry(ITargetAnchorable previousTarget, ITargetAnchorable newTarget)
    {
        if (newTarget is not TargetAnchorable target)
            return;

        _resolver.Get<IUIATelemetryService>()?.TrackEvent(new AddElementToObjectRepositoryEvent
        {
            FromObjectRepository = true,
            IsEdit = previousTarget != null,
            Guid = target.Guid,
        });
    }

    /// <summary>
    /// The entry keeps its selectors resolved with the variables it keeps.
    /// </summary>
    public void PrepareObjectForSave(IObjectReference objectReference)
    {
        objectReference.ResolveSelectors();
    }
}
