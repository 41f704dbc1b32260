/*
 * Handles recorder callbacks for a selection session. It re-reads text when a text target is
 * resized, and it validates the selected target against a cached snapshot of its application. It
 * also supplies the editor and action-picker view models and builds target descriptors from UI
 * nodes. Most paths fetch an application cache from `_selectionSessionData`, work on the context's
 * elements and return a `SelectionChanges`, or null when nothing should change.
 * `GetActionPickerControl` stores the `ISelectionActions` that `ActionPickerOnClick` and
 * `GetTextAsync` later read, so it must run before them. `Cleanup` disposes the session data that
 * the cache and text calls use.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Services;
using MouseButton = UiPath.Shared.Recorder.Enums.MouseButton;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider
    {
        /// <summary>
        /// Acts only on descriptors that support resizing. It returns null when no text is found
        /// under the new rectangle, or when that text equals the stored text. Otherwise it updates
        /// the region, the text and its argument copy, and the design-time rectangle, records the
        /// element as changed and runs any runtime processing.
        /// </summary>
        public async Task<ISelectionChanges> ElementResizeCompletedAsync(IElementInfo resized, RectangleF current, ISelectionContext context, IProgressCallback progressCallback, CancellationToken token)
        {
            if (resized.Element is ITargetDescriptorElement target && target.SupportsResize())
            {
                var elementTargetType = target.Element.TargetType;

                // The text under the new area is read by the provider that matches the target
                // type; any other type yields null and ends the resize here.
                var result = await GetTextByArea(elementTargetType, resized, current, this, token);
                if (result == null)
                {
                    return null;
                }

                // `&&` binds tighter than `||`, so this returns null when the concrete descriptor
                // is missing or when the text of the matching type is unchanged. For example, a
                // native target holding "Total" that still covers "Total" after resizing produces
                // no changes.
                var descriptor = resized.Element as TargetDescriptorElement;
                var oldTarget = descriptor?.Element;
                if (oldTarget == null || elementTargetType == TargetType.NativeText && oldTarget.NativeText == result.Text || elementTargetType == TargetType.ComputerVision && oldTarget.CvText == result.Text)
                {
                    return null;
                }

                var changes = new SelectionChanges();

                descriptor.Update(current);

                switch (elementTargetType)
                {
                    case TargetType.NativeText:
                        oldTarget.NativeText = result.Text;
                        // Argument targets keep a separate argument copy of the text, so it is
                        // overwritten to stay equal to the new text.
                        if (oldTarget is IArgumentTarget argumentTarget)
                        {
                            argumentTarget.NativeTextArgument = oldTarget.NativeText;
                        }
                        break;
                    case TargetType.ComputerVision:
                        oldTarget.CvText = result.Text;
                        if (oldTarget is IArgumentTarget argumentTargetCV)
                        {
                            argumentTargetCV.CvTextArgument = oldTarget.CvText;
                        }
                        break;
                }

                // The stored rectangle comes from the provider's client region, not from the raw
                // resize rectangle.
                oldTarget.DesignTimeRectangle = result.ClientRegion;

                changes.Update(resized);

                // The cache is looked up by the application's node; if the element's application
                // is not an `IApplicationDescriptorElement`, the lookup receives null.
                var cache = await _selectionSessionData.GetOrAddApplicationCacheAsync((resized.Application as IApplicationDescriptorElement)?.NodeX);
                await ProcessRuntimeIfRequired(context, changes, cache, progressCallback, token);



                return changes;
            }

            return null;
        }

        /// <summary>
        /// The only caller passes `this` as `driverDescriptorProvider`, so both providers receive
        /// the same instance.
        /// </summary>
        private async Task<WordInfoModel> GetTextByArea(TargetType elementTargetType, IElementInfo resized, RectangleF current,  DriverDescriptorProvider driverDescriptorProvider, CancellationToken token)
        {
            switch (elementTargetType)
            {
                case TargetType.NativeText:
                    return await _nativeTextSelectionProvider.GetTextByAreaAsync(resized, current, driverDescriptorProvider, token);
                case TargetType.ComputerVision:
                    return await _computerVisionSelectionProvider.GetTextByAreaAsync(resized, current, this, token);

                default:
                    return null;

            }
        }

        /// <summary>
        /// Uses the same `SupportsResize` test as `ElementResizeCompletedAsync`, so resizing is
        /// offered only where the completion handler will act on it.
        /// </summary>
        public ElementResizeMode GetElementResizeMode(IElementInfo element) =>
            element.Element is ITargetDescriptorElement targetDescriptor && targetDescriptor.SupportsResize()
            ? ElementResizeMode.ResizeToSize
            : ElementResizeMode.NotSupported;

        /// <summary>
        /// Only native targets switch from exact search to hover search; a null descriptor or any
        /// other target type is left unchanged.
        /// </summary>
        internal void ApplyHoverableModeSearchSteps(ITargetDescriptorElement descriptor)
        {
            var target = descriptor?.Element;
            if (target != null && target.TargetType == TargetType.Native)
            {
                target.Enable(TargetSearchSteps.Hover);
                target.Disable(TargetSearchSteps.Exact);
            }
        }

        /// <summary>
        /// The editor is created once and cached. Later calls return that instance even with
        /// different arguments, and `ActivityType` is copied only at creation. Null is returned
        /// when both the element editor and the web-view helper are off.
        /// </summary>
        public ISelectionEditorViewModel GetSelectionEditorControl(ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
        {
            if (EnableElementEditor || FeaturesService.EnableSelectionHelperWebView)
            {
                if (_selectionEditorViewModel == null)
                {
                    _selectionEditorViewModel = _componentFactory.CreateSelectionEditor(this, selectionInteraction, selectionActions);
                    _selectionEditorViewModel.SelectionActivityType = ActivityType;
                }

                return _selectionEditorViewModel;
            }

            return null;
        }

        /// <summary>
        /// Runs on the thread pool and returns null at every early exit, including cancellation,
        /// rather than throwing. Only the first `Selection` element of the context is validated.
        /// </summary>
        public Task<ISelectionChanges> ValidateAsync(IDescriptorElement application, ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            return Task.Run(async () =>
            {
                if (!TryGetApplicationDescriptor(context, null, out var app) || app.NodeX == null)
                {
                    return null;
                }

                var targetInfo = context.Elements.FirstOrDefault(e => e.Type == ElementType.Selection);
                if (targetInfo == null)
                {
                    return null;
                }

                if (targetInfo.Status == ElementStatus.Hidden)
                {
                    await callback.ShowMessageAsync(UiPath_UIAutomationNext.ValidationNotAvailable, MessageLevel.Warning);
                    return null;
                }

                // Builds the target with its anchors from the context; without it there is nothing
                // to validate.
                var target = context.AsTargetAnchorable(app, false);

                if (target == null)
                {
                    return null;
                }

                // if it's a target blocked by a browser dialog (prompt, alert, confirm) we can't validate it and there's nothing else to do otherwise
                if (await IsTargetBlockedByBrowserDialog(target, app?.NodeX))
                {
                    return GetSelectionChangesForWebTargetBlocked(context);
                }

                IApplicationCache cache = null;
                IUiNodeX refNodeX = null;
                // Prefers the cache of the selected element's own node; the application's cache is
                // used only when that lookup gives nothing.
                if (targetInfo.Element is ITargetDescriptorElement NodeXDescriptor && NodeXDescriptor.NodeX != null)
                {
                    refNodeX = NodeXDescriptor.NodeX;
                    cache = await GetApplicationCacheAsync(NodeXDescriptor.NodeX);
                }

                // A partly visible target whose node is not currently visible cannot be checked,
                // so the user is warned instead.
                if (refNodeX != null && target.Visibility == NElementVisibility.Partial && !_searchService.IsVisible(refNodeX))
                {
                    await callback.ShowMessageAsync(UiPath_UIAutomationNext.ValidationNotAvailableNotVisible, MessageLevel.Warning);
                    return null;
                }

                if (cache == null)
                {
                    refNodeX = app.NodeX;
                    cache = await _selectionSessionData.GetOrAddApplicationCacheAsync(refNodeX);
                }

                if (token.IsCancellationRequested)
                {
                    return null;
                }

                if (cache == null)
                {
                    await callback.ShowMessageAsync(UiPath_UIAutomationNext.OpenApplicationError, MessageLevel.Warning);
                    return null;
                }

                // A dirty cache is refreshed first. The third argument tells the refresh whether
                // the node is the application's own node, and a null result aborts validation.
                if (cache.IsDirty)
                {
                    if (await RefreshApplicationSessionData(refNodeX, callback, refNodeX == app.NodeX, token) == null)
                    {
                        return null;
                    }
                }

                if (token.IsCancellationRequested)
                {
                    return null;
                }

                // Converts the element region to application-relative coordinates: a region at
                // (500,300) in an application area at (100,50) becomes (400,250).
                var area = targetInfo.Element.Region;
                var r = cache.ApplicationArea;
                area.Offset(-r.X, -r.Y); 

                // Maps each live descriptor's target to its node. `ToDictionary` throws if two
                // descriptors share the same `Element`.
                var liveTargetNodes = context.Elements.Select(e => e.Element)
                    .OfType<ITargetDescriptorElement>()
                    .Where(e => e.NodeX != null)
                    .ToDictionary(e => e.Element, e => e.NodeX);

                callback.ShowToast(UiPath_UIAutomationNext.ValidationInProgress);

                // Captured by the progress callback so the UI is restored only after a screenshot
                // step has actually hidden it.
                bool isUiHidden = false;
                var validationContext = new ValidationContext()
                {
                    Target = target,
                    TargetArea = area.ToRectangle(),
                    ApplicationCache = cache,
                    LiveTargetNodes = liveTargetNodes,
                    ReportProgressAsync = async sp =>
                    {
                        if (!string.IsNullOrWhiteSpace(sp.Message))
                        {
                            callback.ShowToast(sp.Message);
                        }

                        if (sp.IsTakingScreenshot)
                        {
                            await callback.HideUIIfNeededAsync();
                            isUiHidden = true;
                        }
                        else
                        {
                            if (isUiHidden) await callback.RestoreUIIfNeededAsync();
                            isUiHidden = false;
                        }
                    }
                };

                var result = await _targetValidationService.ValidateAsync(validationContext, token);

                if (token.IsCancellationRequested)
                {
                    return null;
                }

                await ProcessResponseMessage(result?.Message, callback, token);

                var resultantChanges = new SelectionChanges()
                {
                    CustomData = new SelectionChangesCustomData()
                    {
                        ValidationResult = result
                    }
                };

                // Each duplicate match group becomes a set of elements that list one another in
                // `RelatedElements`. For group A, B and C, A relates to B and C. Returning here
                // skips the context sync below.
                if (result?.DuplicateMatches is { Count: > 0 })
                {
                    var contextWithChanges = new SelectionContextWithChanges(context, null);
                    resultantChanges.AddCustom(result.DuplicateMatches
                        .SelectMany(m =>
                        {
                            var group = GetDuplicatedElements(m, contextWithChanges, cache, app).ToArray();
                            group.ForEach(el => el.RelatedElements = group.Where(e => e != el).Select(e => e.Element).ToArray());
                            return group;
                        }));
                    return resultantChanges;
                }

                // A zero score without a full selector match makes the context follow the search
                // result; a null result skips this, because `null == 0` is false.
                if (result?.Score == 0 && !_selectionProcessingService.HasTargetFullSelectorMatch(result.AllMatches))
                {
                    resultantChanges = await SyncContextWithSearchResultAsync(context, resultantChanges, cache);
                }

                return resultantChanges;
            }, token);
        }

        /// <summary>
        /// A null message object does nothing, and a null text clears the computer-vision error.
        /// Warnings set that error and show a dialog, errors only set it, and info becomes a
        /// non-cancelable notification. Other levels are ignored.
        /// </summary>
        private async Task ProcessResponseMessage(SearchMessage resultMessage, IProgressCallback callback, CancellationToken token)
        {
            if (resultMessage == null)
            {
                return;
            }

            if (resultMessage.Message == null)
            {
                _helperViewModel.UpdateComputerVisionError(null);
                return;
            }

            switch (resultMessage.Type)
            {
                case SearchMessageLevel.Warning:
                    _helperViewModel.UpdateComputerVisionError(resultMessage.Message);
                    await callback.ShowMessageAsync(resultMessage.Message, MessageLevel.Warning);
                    break;

                case SearchMessageLevel.Error:
                    _helperViewModel.UpdateComputerVisionError(resultMessage.Message);
                    break;

                case SearchMessageLevel.Info:
                    await callback.ShowNotificationAsync(new NotificationInfo(resultMessage.Message, 4000) { NotificationType = NotificationType.Info, VerticalRatio = 0.8, IsCancelable = false }, token);
                    break;

            }

        }

        public ISelectionControl GetElementSummaryControl(UiPath.Shared.Recorder.IDescriptorElement element)
        {
            return null;
        }

        public IHighlightOptionsConfiguration GetHighlightOptionsConfiguration()
        {
            return this;
        }

        public IIdleSelectionOptionsConfiguration GetIdleSelectionOptionsConfiguration()
        {
            return IdleConfiguration;
        }

        public bool IsRegionSelectionAllowed()
        {
            return _helperViewModel.IsRegionSelectionEnabled;
        }

        /// <summary>
        /// True only when the web-view feature flag and `isWebView` agree: both off or both on.
        /// With the flag on and `isWebView` false, the result is false.
        /// </summary>
        public bool CanUseCachedSelectionWindows(bool isWebView)
        {
            return !FeaturesService.EnableSelectionHelperWebView && !isWebView
                   || FeaturesService.EnableSelectionHelperWebView && isWebView;
        }

        /// <summary>
        /// Only `Selection` elements may get anchors, and a null `elementInfo` gives false.
        /// Non-target descriptors are allowed; a target is refused only when its search steps equal
        /// `Hover` exactly.
        /// </summary>
        public bool IsAddAnchorAllowed(IElementInfo elementInfo)
        {
            return elementInfo is { Type: ElementType.Selection }
                       ? elementInfo.Element is not ITargetDescriptorElement target || target.Element.SearchSteps != TargetSearchSteps.Hover
                       : false;
        }

        /// <summary>
        /// Finds the element's application in the current selection context through
        /// `_selectionActions`. Null is returned when the element, its target or that application
        /// is missing.
        /// </summary>
        public Task<IGetTextResult> GetTextAsync(ITargetDescriptorElement targetDescriptorElement, CancellationToken token)
        {
            if (targetDescriptorElement?.Element == null)
            {
                return Task.FromResult<IGetTextResult>(null);
            }

            var app = _selectionActions.GetSelectionContext()
                .Elements.FirstOrDefault(e => e.Element == targetDescriptorElement)?.Application as IApplicationDescriptorElement;

            return app != null ? _selectionSessionData.GetTextAsync(targetDescriptorElement.NodeX, app.Application, targetDescriptorElement.Element.ElementType, targetDescriptorElement.Element.DesignTimeRectangle, token) 
                : Task.FromResult<IGetTextResult>(null);
        }

        public Cursor GetRegionSelectionCursor()
        {
            return null;
        }

        /// <summary>
        /// The first call stores `selectionActions` and subscribes to clicks; later calls return
        /// the same picker and ignore their argument.
        /// </summary>
        public IActionPickerControlViewModel GetActionPickerControl(ISelectionActions selectionActions)
        {
            if (_actionPickerViewModel == null)
            {
                _selectionActions = selectionActions;
                _actionPickerViewModel = _componentFactory.CreateActionPicker();
                _actionPickerViewModel.Clicked += ActionPickerOnClick;
            }
            return _actionPickerViewModel;
        }

        /// <summary>
        /// Keeps the previous activity type, then switches to the picked one. A highlighted element
        /// is added with a left click, or else the picked region. With neither, only the activity
        /// type changes. The add calls are not awaited.
        /// </summary>
        private void ActionPickerOnClick(object sender, ActionPickerEventArgs e)
        {
            _previousActivityType = ActivityType;
            ActivityType = e.ActivityType;

            if (_actionPickerViewModel.Highlight != null)
            {
                _selectionActions.AddElementAsync(_actionPickerViewModel.Highlight.Element, ElementType.Selection, new ElementActionInfo(MouseButton.Left, e.ClickType?.ToClickMode()));
            }
            else if (_actionPickerViewModel.RegionInfo != null)
            {
                _selectionActions.AddRegionAsync(_actionPickerViewModel.RegionInfo);
            }
        }

        /// <summary>
        /// Both view models are optional, and each is converted only if it exists.
        /// </summary>
        private void ConvertToTextChangesResilient(ITargetDescriptorElement targetDescriptor)
        {
            _selectionEditorViewModel?.ConvertToTextChangeResilient(targetDescriptor);
            ObjectDetailsViewModel?.ConvertToTextChangeResilient(targetDescriptor);
        }


        public async Task<ITargetDescriptorElement> GetTargetDescriptorElement(IUiNodeX nodeX, CancellationToken token)
        {
            return await GetTargetDescriptorElement(new GetTargetDescriptorElementRequest() { Node = nodeX }, token);
        }

        /// <summary>
        /// Returns null when no cache exists for the node or when creation produces no element. The
        /// request is a target when there is no owner. The strategy comes from the owner if
        /// present, otherwise from this provider. The type is computer vision only when the CV info
        /// says so.
        /// </summary>
        public async Task<ITargetDescriptorElement> GetTargetDescriptorElement(GetTargetDescriptorElementRequest request, CancellationToken token)
        {
            var cache = await GetApplicationCacheAsync(request.Node);
            if (cache == null)
            {
                return null;
            }

            var requestObj = new CreateElementRequest()
            {
                NodeX = request.Node,
                ActivityType = ActivityType,
                ApplicationCache = cache,
                ElementType = request.ElementType.GetValueOrDefault(),
                Selector = request.Selector,
                IsTarget = request.OwnerTarget == null,
                OwnerTarget = request.OwnerTarget,
                TargetType = request.CVElementInfo?.IsComputerVisionBased == true ? TargetType.ComputerVision : TargetType.Native,
                CvElement = request.CVElementInfo?.ToElementInfo(),
                Strategy = request.OwnerTarget?.SelectionStrategy ?? Strategy,
                EnableSelectItemDiscovery = request.EnableSelectItemDiscovery
            };

            var newElementResponse = await _selectionSessionData.CreateAsync(requestObj, token);
            if (newElementResponse?.Created == null)
            {
                return null;
            }

            var element = newElementResponse.Created;
            // Project-level search-step settings are applied before the new element is handed
            // back.
            await ApplyProjectSettingsSearchStepsAsync(element);

            return element;

        }

        public void Cleanup()
        {
            // Disposes the session data that the cache, text and creation calls in this class rely
            // on.
            _selectionSessionData.Dispose();
        }

        public void SetComputerVision(bool value)
        {
            _helperViewModel?.SetComputerVision(value);
        }

        public void SetOCREngine(OCREngineData ocrEngine)
        {
            SelectionSessionData.OCREngine = ocrEngine;
        }

        public void Log(string message)
        {
            // The message is dropped when there is no logger or no debug writer.
            _logger?.Debug?.Write(message);
        }
    }
}
