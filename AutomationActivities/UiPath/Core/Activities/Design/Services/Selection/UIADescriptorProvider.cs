/*
 * Supplies the elements for an interactive screen selection session. GetElementAtPositionAsync
 * asks the driver selection provider for the node under the cursor and wraps it in a
 * DriverDescriptorElement. ElementAddedAsync validates that element and turns it into a
 * UIADescriptorElement. RegionSelectedAsync builds a UIADescriptorElement straight from a dragged
 * screen region. The hit-test reads strategy and selection mode from the helper view model that
 * GetHelperControl creates, so GetHelperControl has to run first. Most other session callbacks
 * return null or a completed task, and the class serves as its own highlight options
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Core;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Recorder.Contracts;
using Enums = UiPath.UIAutomationNext.Contracts;

namespace UiPath.Core.Activities.Design.Services.Selection;

internal class UIADescriptorProvider : IUIADescriptorProvider
{
    private readonly IDriverService _driverService;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Screen layout read once in the constructor and never refreshed in this class. It can be null
    /// when no DPI service resolves, and it is used to limit hit-test bounds.
    /// </summary>
    private readonly IScreenInfo[] _screenInfos;

    /// <summary>
    /// Created by the first GetHelperControl call and reused afterwards. The hit-test reads
    /// Strategy and SelectionMode from it.
    /// </summary>
    private IUIASelectionHelperViewModel _helperViewModel;

    public UIADescriptorProvider() : this(ServiceResolver.Instance) { }

    internal UIADescriptorProvider(IServiceResolver resolver)
    {
        SelectionProvider = resolver.Get<IDriverSelectionProvider>();
        _driverService = resolver.Get<IDriverService>();
        ValidationService = resolver.Get<IDriverSelectionValidationService>();
        ApplicationNameProvider = resolver.Get<IApplicationNameProvider>();
        FeaturesService = resolver.Get<IFeaturesService>();
        var uiDpiService = resolver.Get<IUiDpiService>();
        _screenInfos = uiDpiService?.GetScreenInfos()?.ToArray();

        // Log uses null-conditional access, so a TryCreate that yields no logger only turns
        // logging into a no-op.
        resolver.Get<ITaggedLoggerFactory>().TryCreate("UIASelection", out _logger);
    }

    /// <summary>
    /// When false, the hit-test reports Success whatever the driver returned, so a failed result
    /// never changes the rendering.
    /// </summary>
    public bool IsValidationEnabled { get; set; } = true;

    /// <summary>
    /// Nothing in this class assigns it, so it keeps its default of false.
    /// </summary>
    public bool EnableAnchors { get; }

    public bool EnableEdit { get; set; }

    public SelectionType SelectionType { get; set; }

    /// <summary>
    /// Passed to the helper view model when it is created. Together with AppWithContent mode, it
    /// forces a Local hit-test.
    /// </summary>
    public bool EnableWindowMode { get; set; }

    /// <inheritdoc />
    public ElementPurpose ElementPurpose { get; set; }

    public IDriverSelectionProvider SelectionProvider { get; }
    public IDriverSelectionValidationService ValidationService { get; }

    public IApplicationNameProvider ApplicationNameProvider { get; }
    public ISelectionValidation Validation { get; set; }

    public IFeaturesService FeaturesService { get; set; }

    public IEnumerable<IHighlightOptionButton> GetCustomButtons(IElementInfo viewModel)
        => Enumerable.Empty<IHighlightOptionButton>();

    public bool CanExecute(HighlightOptionType option, IElementInfo elementInfo) => true;

    /// <summary>
    /// Gets a node from the selection provider, reads its screen bounds with retry, limits them
    /// with the screen snapshot, and returns an unvalidated ElementInfo. It returns null on
    /// cancellation, when there is no node, or when there is no position.
    /// </summary>
    public virtual async Task<IElementInfo> GetElementAtPositionAsync(ElementType elementType, Point point, ISelectionContext context, IProgressCallback callback,
        CancellationToken token)
    {
        // The callback may be null, and then no window handles are ignored.
        var commandParameters = callback?.GetCommandParameters();

        // Local maps to Local, and any other SelectionType maps to Web.
        var selectionType = SelectionType == SelectionType.Local
            ? Enums.SelectionType.Local
            : Enums.SelectionType.Web;

        // Overrides the Web choice above, so in window mode an app-with-content pick always
        // hit-tests as Local.
        if (EnableWindowMode && _helperViewModel.SelectionMode == SelectionMode.AppWithContent)
        {
            selectionType = Enums.SelectionType.Local;
        }

        // Strategy is converted by a plain enum cast, which depends on both enums sharing
        // underlying values.
        var request = new NodeAtPositionRequest
        {
            Point = point,
            SelectionType = selectionType,
            Strategy = (UIAutomationNext.Contracts.SelectorStrategy)_helperViewModel.Strategy,
            ElementPurpose = ElementPurpose,
            IgnoredWindowsHandles = commandParameters?.IgnoredWindowsHandles ?? Array.Empty<int>(),
        };
        var nodeResponse = await SelectionProvider.GetNodeAtPositionAsync(request, token);


        // Cancellation is checked only after the await, so a node returned for a cancelled request
        // is dropped.
        if (token.IsCancellationRequested || nodeResponse?.Node is not { } node)
        {
            return null;
        }

        // Position errors are traced and swallowed. The element is then rejected like one with no
        // position, rather than failing the session.
        Rectangle? position = default;
        try
        {
            position = _driverService.GetPositionWithRetry(node);
        }
        catch (Exception ex)
        {
            ex.Trace();
        }

        if (!position.HasValue)
        {
            return null;
        }

        // The element's region is the rectangle limited through CapToSingleScreen with the clicked
        // point and screen snapshot, not the raw driver position.
        var limit = position.Value.CapToSingleScreen(point, _screenInfos);
        var resultCode = IsValidationEnabled ? nodeResponse.ResultCode : SelectionResultCode.Success;

        var descriptorElement = new DriverDescriptorElement(node, limit) { SelectionResult = resultCode };
        // The rendering follows the result code. When the result code gives none, it falls back to
        // FillWithNoIcon.
        var elementRendering = resultCode.GetElementRendering() ?? ElementRendering.FillWithNoIcon;

        return new ElementInfo(null, descriptorElement, elementType, ElementStatus.Valid, elementRendering);
    }

    /// <inheritdoc />
    public Task<IAppSelectionChanges> ApplicationAddedAsync(IElementInfo added, ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.FromResult<IAppSelectionChanges>(null);
    }

    /// <summary>
    /// Converts a hit-test element into the UIADescriptorElement that is finally kept. Validation
    /// decides whether the element is rejected, the session is closed, or the element is accepted.
    /// </summary>
    public async Task<ISelectionChanges> ElementAddedAsync(IElementInfo added, ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        // Only elements produced by GetElementAtPositionAsync carry a driver descriptor. Anything
        // else yields no changes.
        if (added.Element is not IDriverDescriptorElement element)
        {
            return null;
        }

        // ValidationFailed returns null, so the session continues without the element. Delegated
        // or canceled validation force-closes the session. Every other result falls through and
        // the element is accepted.
        var result = await this.ValidateElementAsync(element, callback);
        switch (result)
        {
            case ValidateResultType.ValidationFailed:
                return null;
            case ValidateResultType.DelegatedValidation:
            case ValidateResultType.Canceled:
                return SelectionChanges.ForceClose;
        }

        // The driver node becomes a UiElement, but the region from the hit-test is kept rather
        // than recomputed.
        var uiElement = UiElement.From(element.NodeX);
        var descriptorElement = new UIADescriptorElement { UiElement = uiElement, Region = element.Region };

        // The application and element type of the added entry carry over. The rendering is reset
        // to FillWithNoIcon because validation has passed.
        var elementInfo = new ElementInfo(added.Application, descriptorElement, added.Type, ElementStatus.Valid,
            ElementRendering.FillWithNoIcon);

        var changes = new SelectionChanges();
        changes.Add(elementInfo);
        return changes;
    }

    /// <inheritdoc />
    public Task<ISelectionChanges> ElementRemovedAsync(IElementInfo removed, ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }

    /// <summary>
    /// Resolves a dragged rectangle to one UiElement on a worker thread. Ignored and denied windows
    /// are excluded from the search.
    /// </summary>
    public virtual async Task<ISelectionChanges> RegionSelectedAsync(IRegionInfo regionInfo, ISelectionContext context, IProgressCallback callback,
        CancellationToken token)
    {
        var commandParameters = callback.GetCommandParameters();
        // ConcatSafe merges both handle lists into one skip list for the region search.
        var skipWnds = commandParameters.IgnoredWindowsHandles
            .ConcatSafe(commandParameters.DeniedWindowsHandles)
            .ToArray();

        // The token passed to Task.Run only stops the search from starting. A search already
        // running is not interrupted.
        var uiElement = await Task.Run(() =>
        {
            var areaToSearch = regionInfo.Region.ToRectangle();
            return Core.UiElement.FromScreenRegion(areaToSearch, skipWnds);
        }, token);

        // An empty region search produces no changes rather than an error.
        if (uiElement == null)
        {
            return await Task.FromResult<ISelectionChanges>(null);
        }

        var descriptorElement = new UIADescriptorElement { UiElement = uiElement, Region = regionInfo.Region };
        var changes = new SelectionChanges();
        // Region picks are always typed Screen, have no application, and are marked Valid without
        // going through ElementAddedAsync validation.
        changes.Add(new ElementInfo(null, descriptorElement, ElementType.Screen, ElementStatus.Valid, ElementRendering.FillWithNoIcon));
        return await Task.FromResult<ISelectionChanges>(changes);
    }

    public Task<ISelectionChanges> ValidateAsync(IDescriptorElement application, ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }

    public Task<ISelectionChanges> FindWithRuntime(ISelectionContext context, ISelectionChanges existingChanges, IApplicationCache cache, IProgressCallback callback,
        CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }

    public Task ElementSelectedAsync(IElementInfo selected, ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task ElementUnselectedAsync(ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    public virtual Task<ISelectionChanges> GetLiveElements(SelectionRefreshReason reason, ISelectionContext context, IProgressCallback callback,
        CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }

    public Task<IAppSelectionChanges> GetLiveApplications(ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.FromResult<IAppSelectionChanges>(null);
    }

    public virtual Task<SelectionElementsPositionData> GetPositionsAsync(ISelectionContext context, CancellationToken token)
    {
        return Task.FromResult<SelectionElementsPositionData>(null);
    }

    public Task<ISelectionChanges> RefreshAsync(ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }

    /// <summary>
    /// Non-UIA elements report 1.0. UIA elements report their UiElement's AppZoomFactor, narrowed
    /// to float.
    /// </summary>
    public Task<float> GetAppZoomFactor(IDescriptorElement element)
    {
        var zoomFactor = 1.0f;
        if (element is IUIADescriptorElement uiaDescriptorElement)
        {
            zoomFactor = (float)uiaDescriptorElement.UiElement.AppZoomFactor;
        }

        return Task.FromResult(zoomFactor);
    }

    public Task SelectionInitialized(ISelectionContext context, CancellationToken token) => Task.CompletedTask;

    public Task SelectionStarted(ISelectionContext context, IProgressCallback callback, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    public Task<ISelectionChanges> SelectionUpdated(ISelectionContext context, ISelectionCustomData customData, IProgressCallback callback, CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }

    public Task<ISelectionChanges> ProcessCustomDataAsync(IDescriptorElement application, ISelectionContext context, IProgressCallback callback,
        ISelectionCustomData customData, CancellationToken token)
    {
        return Task.FromResult<ISelectionChanges>(null);
    }


    public Task SelectionReloaded()
    {
        return Task.CompletedTask;
    }

    public ISelectionWindowViewModel GetSelectionWindowControl(SizeF size, string title) => new SelectionWindowViewModel() { Size = size };

    /// <inheritdoc />
    public virtual IHelperControlViewModel GetHelperControl(ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
    {
        // Built only once, so later calls return the first instance even with different arguments.
        // EnableWindowMode is read only at this moment.
        if (_helperViewModel == null)
        {
            _helperViewModel = new UIASelectionHelperViewModel(selectionInteraction, selectionActions, EnableWindowMode);
            // The control's constructor stores itself in the view model's Control and sets its
            // DataContext, so the reference is not kept here.
            _ = new UIASelectionHelperControl(_helperViewModel);
        }
        
        return _helperViewModel;
    }

    public ISelectionEditorViewModel GetSelectionEditorControl(ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
        => null;

    /// <inheritdoc />
    public IElementEditorControlViewModel GetElementEditorControl(ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
    {
        return null;
    }

    /// <inheritdoc />
    public ISelectionControl GetElementSummaryControl(IDescriptorElement element) => null;

    /// <summary>
    /// The highlight options are this instance, so every option can execute and no custom buttons
    /// are added.
    /// </summary>
    public IHighlightOptionsConfiguration GetHighlightOptionsConfiguration()
    {
        return this;
    }

    public IIdleSelectionOptionsConfiguration GetIdleSelectionOptionsConfiguration() => null;

    public IActionPickerControlViewModel GetActionPickerControl(ISelectionActions selectionActions) => null;

    public bool IsRegionSelectionAllowed() => true;

    public bool CanUseCachedSelectionWindows(bool isWebView)
    {
        return true;
    }

    public bool IsAddAnchorAllowed(IElementInfo elementInfo)
    {
        return true;
    }

    public Cursor GetRegionSelectionCursor() => null;

    /// <summary>
    /// The selection provider resolved in the constructor is disposed here, so it must not be
    /// shared with code that outlives this instance.
    /// </summary>
    public virtual void Dispose()
    {
        SelectionProvider?.Dispose();
    }

    public void Log(string message)
    {
        _logger?.Info?.Write(message);
    }

    public bool RequiresValidateOnConfirm(IReadOnlyCollection<IElementInfo> elements)
    {
        return false;
    }
}
