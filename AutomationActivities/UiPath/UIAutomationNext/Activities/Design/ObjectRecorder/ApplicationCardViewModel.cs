using System.Threading;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;

/// <summary>
/// The application of an object library screen, outside of any application card: indicating a
/// window gives the application that describes it, and highlighting shows the window of an
/// application.
/// </summary>
internal class ApplicationCardViewModel : BaseViewModel
{
    private readonly IServiceResolver _resolver;

    public ApplicationCardViewModel()
        : this(ServiceResolver.Instance)
    {
    }

    public ApplicationCardViewModel(IServiceResolver resolver)
    {
        _resolver = resolver;
    }

    /// <summary>
    /// Lets the user pick a window; null when the selection screen cannot open or nothing is
    /// picked.
    /// </summary>
    public async Task<IApplicationDescriptorElement> IndicateTarget()
    {
        var provider = _resolver.Get<IDriverDescriptorProvider>();
        var selectionService = _resolver.Get<IUISelectionService>();
        if (provider == null || selectionService == null)
            return null;

        var options = new SelectionOptions { SelectionMode = SelectionMode.Window, AutoClose = true };
        var result = await selectionService.StartSelectionAsync(provider, options);
        return result?.Application as IApplicationDescriptorElement;
    }

    /// <summary>
    /// Highlights the window of the application, when it is found.
    /// </summary>
    public async Task Highlight(ITargetApp targetApp)
    {
        var provider = _resolver.Get<IDriverDescriptorProvider>();
        if (provider == null || targetApp == null)
            return;

        var descriptor = await provider.GetApplicationDescriptorAsync(targetApp, false, CancellationToken.None);
        if (descriptor?.NodeX != null)
            await _resolver.Get<IUiHighlightService>().HighlightAsync(descriptor.NodeX, CancellationToken.None);
    }
}
