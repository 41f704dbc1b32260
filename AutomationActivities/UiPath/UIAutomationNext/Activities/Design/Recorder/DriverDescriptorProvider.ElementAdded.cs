/*
 * Handles one element that the user has just indicated during a selection session and decides
 * whether it becomes a target or an anchor. The element is validated, the application cache is
 * refreshed if needed, and targeting settings are loaded. The element is then created through the
 * selection session data and checked for search steps, activity compatibility and parent selector
 * scope. Rejection returns null, and an extension or help request returns ForceClose. On success
 * it returns a change set that can also hold object repository matches, semantic anchors or auto
 * anchors. Along the way it reads and updates shared state such as ActivityType,
 * TargetingMethodSettings, _previousActivityType and _targetIndicatedNodeCache.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

/// <summary>
/// An adapter between Legacy recorder and UIAN drivers
/// </summary>
internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider
{
    public async Task<ISelectionChanges?> ElementAddedAsync(ISelectionContext context, IElementInfo added, IProgressCallback callback, CancellationToken token)
    {
        // The logger and its Debug writer may both be null, so every log call below uses
        // null-conditional access.
        var performanceLogger = _logger?.GetPerformanceLogger("ElementAddedAsync");
        performanceLogger?.Debug?.Write($"Type={added.Type}, Status={added.Status}");

        var isTarget = added.Type == ElementType.Target;
        // The localized name is only used to fill the collecting-information toast shown later.
        var elementName = isTarget ? UiPath_UIAutomationNext.Target : UiPath_UIAutomationNext.Anchor;
        // The recorder element must implement IDriverDescriptorElement, or this cast throws
        // InvalidCastException.
        var addedElement = (IDriverDescriptorElement)added.Element;

        var applicationCache = await GetApplicationCacheAsync(addedElement.NodeX);
        // A successful inference replaces added.Element, so the cast is read again to pick up the
        // new driver element.
        if (await TryInferDriverFromComputerVisionElement(added, applicationCache))
        {
            addedElement = (IDriverDescriptorElement)added.Element;
        }

        var parentApp = added.Application;

        // An element without a node is rejected silently, with no message to the user.
        if (addedElement.NodeX is not {} node)
        {
            return null;
        }

        // Anchors are validated with SelectionActivityType.None, so activity-specific rules apply
        // only to targets.
        var result = await this.ValidateElementAsync(
                    addedElement,
                    callback,
                    isTarget ? ActivityType : SelectionActivityType.None,
                    true);

        // Invalid rejects the element, the two help-related results close the selection, and any
        // other result continues.
        switch (result)
        {
            case ValidateResultType.Invalid:
                performanceLogger?.Debug?.Write($"Validate failed with {result}");
                return null;
            case ValidateResultType.ExtensionRequired or ValidateResultType.HelpRequested:
                performanceLogger?.Debug?.Write($"Force close with {result}");
                return SelectionChanges.ForceClose;
        }
        // Cancellation is reported as a null result rather than an exception.
        if (token.IsCancellationRequested)
        {
            return null;
        }
        var isSearchable = await _selectionProcessingService.IsValidElementForCardAsync(parentApp, applicationCache?.Application);
        // Only an explicit false rejects here, and the message depends on whether the parent
        // application is attached in single-window mode.
        if (isSearchable is false)
        {
#pragma warning disable USO1000 // Use obsolete elements only if truly required
            if (parentApp is IApplicationDescriptorElement {Application: {AttachMode: NAppAttachMode.SingleWindow}})
#pragma warning restore USO1000 // Use obsolete elements only if truly required
            {
                await callback?.ShowMessageAsync(UiPath_UIAutomationNext.ElementNotValidForSingleWindowParentCard, MessageLevel.Warning);
            }
            else
            {
                await callback?.ShowMessageAsync(UiPath_UIAutomationNext.ElementNotValidForParentCard, MessageLevel.Warning);
            }
            performanceLogger?.Debug?.Write("Invalid element for Card");
            return null;
        }

        // The missing cache is reported only after the card check, which received
        // applicationCache?.Application and so tolerated a null cache.
        if (applicationCache is null)
        {
            await callback?.ShowErrorAsync(UiPath_UIAutomationNext.OpenApplicationError);
            return null;
        }

        // Refresh runs when the cache is marked dirty, or for every target when
        // EnableCacheRefreshOnTarget is set. Semantic selection always skips it.
        if (!IsSemanticSelection && (applicationCache.IsDirty || (added.Type == ElementType.Target && EnableCacheRefreshOnTarget)))
        {
            performanceLogger?.Debug?.Write("RefreshApplicationSessionData");
            var updatedNode = await RefreshApplicationSessionData(applicationCache, node, callback, false, RefreshSessionDataOptions.Default, token);
            if (updatedNode == null)
            {
                performanceLogger?.Debug?.Write("RefreshApplicationSessionData -> NULL");
                return null;
            }

            performanceLogger?.Debug?.Write("RefreshApplicationSessionData -> OK");
            // With no parent application supplied, one is built from the refreshed node and pushed
            // to the callback. Later elements then share it. This happens only inside the refresh
            // branch.
            if (parentApp == null)
            {
                parentApp = await CreateApplicationDescriptor(updatedNode, callback, token);
                if (parentApp == null)
                {
                    performanceLogger?.Debug?.Write("CreateApplicationDescriptor -> NULL");
                    await callback.ShowErrorAsync(UiPath_UIAutomationNext.OpenApplicationError);
                    return null;
                }

                performanceLogger?.Debug?.Write("CreateApplicationDescriptor -> OK");
                await callback.SetApplication(parentApp);
                performanceLogger?.Debug?.Write("SetApplication -> OK");
            }
        }

        callback.ShowToast(string.Format(UiPath_UIAutomationNext.CollectingInformation, elementName));

        // The owner is the first already-created target in the context. For an anchor, that is the
        // target it will attach to.
        var parent = context.Elements.FirstOrDefault(x => x.Type == ElementType.Target &&  x.Status == ElementStatus.Created)?.Element;
        var owner = parent as ITargetDescriptorElement;
        // A left-click on a target while the activity is still uninitialized presets Click, which
        // also drives the request below.
        if (isTarget && added.ActionInfo is {MouseButton: MouseButton.Left} && ActivityType == SelectionActivityType.Uninitialized)
        {
            ActivityType = SelectionActivityType.Click;
        }

        // Settings are reloaded for every target. Anchors reuse the stored settings unless none
        // exist yet, and invalid project settings reject the element.
        if (isTarget || TargetingMethodSettings == null)
        {
            // We need to get setting earlier to check if computer vision, ocr, etc is enabled
            var setting = await GetTargetingMethodSettingsAsync(node);
            if (!await IsValidProjectSettingsAsync(setting, callback))
            {
                return null;
            }

            TargetingMethodSettings = setting;
        }

        // OK for multiple calls
        if (IsSemanticSelection && applicationCache.SemanticCache is null)
        {
            // The semantic result is started without awaiting it, and only while no semantic cache
            // exists yet.
            TaskExtensions.DoNotAwait(applicationCache.GetSemanticResultAsync(refresh: false, token));
        }

        // Hoverable mode counts only when a computer vision cache already exists. In that case the
        // cache is refreshed asynchronously instead of initialized.
        var isHoverableMode = _selectionInteraction?.MousePassthroughMode == SelectionMousePassthroughMode.Hoverable
                             && applicationCache.CVCache != null;

        if (TargetingMethodSettings.EnableComputerVision && (applicationCache.CVCache == null || isHoverableMode))
        {
            // A null ComputerVisionStatus is treated as enabled, so only an explicit false
            // suppresses the request.
            if (ComputerVisionStatus ?? true)
            {
                TaskExtensions.DoNotAwait(applicationCache.GetComputerVisionResultAsync(
                    isHoverableMode  ? CvRefreshType.RefreshAsync : CvRefreshType.Init,
                        ActivityType, token));
            }
        }
        
        var parentAnchorApp = parentApp as IApplicationDescriptorElement;
        var wholeNativeText = added.Element as IDriverNativeTextElement;
        var complianceCvElement = added.Element as IDriverComputerVisionElement;
        var semanticElement = added.Element as ISemanticDescriptorElement;
        // The target type is chosen in this order: semantic, then native text, then a
        // computer-vision-based element, otherwise Uninitialized. For example, a native text
        // element that is also CV-based becomes Native.
        var createRequest = new CreateElementRequest
        {
            NodeX = node,
            AppNodeX = parentAnchorApp?.NodeX,
            IsTarget = isTarget,
            OwnerTarget = owner?.Element as ITargetAnchorable,
            ActivityType = isTarget ? ActivityType : SelectionActivityType.None,
            Strategy = Strategy,
            WordInfo = wholeNativeText?.Word,
            TargetType = semanticElement != null ? TargetType.Semantic : wholeNativeText != null ? TargetType.Native : complianceCvElement is {IsComputerVisionBased: true} ? TargetType.ComputerVision : TargetType.Uninitialized,
            CvElement = complianceCvElement?.ToElementInfo(),
            TargetApplication = parentAnchorApp?.Application,
            ApplicationCache = applicationCache,
            SemanticElement = semanticElement?.Element
        };

        performanceLogger?.StepStart("CreateAsync");
        var response = await _selectionSessionData.CreateAsync(createRequest, token);
        // A null response rejects silently, while an error message is shown to the user as a
        // warning before rejecting.
        if (response == null)
        {
            performanceLogger?.StepEnd("CreateAsync -> NULL");
            return null;
        }

        if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
        {
            performanceLogger?.Debug?.Write("CreateAsync failed with error message " + response.ErrorMessage);
            await callback.ShowMessageAsync(response.ErrorMessage, MessageLevel.Warning);
            return null;
        }
        performanceLogger?.StepEnd("CreateAsync");

        var created = response.Created;

        // The activity type is inferred only after creation, because inference needs the created
        // element.
        if (isTarget && InferActivityType && ActivityType == SelectionActivityType.Uninitialized)
        {
            ActivityType = await _selectionSessionData.InferActivityTypeAsync(created);
        }

        // When object repository matching returns a change set, that set is returned with the new
        // element appended. This skips semantic anchors, telemetry, auto anchors and runtime
        // evaluation.
        var objectGroupChanges = await ProcessObjectRepositoryMatchingAsync(added, parentAnchorApp, created, callback, token);

        var otherElements = objectGroupChanges;
        var currentElement = created.Element;

        if (isTarget)
        {
            // Each new target starts with the unstable-selector flag cleared.
            _disabledUnstableSelector = false;
        }

        await ApplyProjectSettingsSearchStepsAsync(created);

        // None means no targeting method is left after project settings are applied. The inferred
        // activity type is reset so that the next indication infers it again.
        if (created.Element.SearchSteps == TargetSearchSteps.None)
        {
            var notification = new NotificationInfo(
                UiPath.UIAutomationNext.PropertySettings.ProjectSettings.FormatCategoryAndTargetMethodSection(
                    UiPath_UIAutomationNext
                        .NoTargetingMethodsForSelectedElement,
                    TargetingMethodSettings.ProjectSettingsSection))
            {
                NotificationType = NotificationType.Warning,
                IsCancelable = true
            };

            await callback.ShowNotificationAsync(notification, token);

            if (isTarget && InferActivityType)
            {
                ActivityType = SelectionActivityType.Uninitialized;
            }

            return null;
        }

        // Hoverable mode adjusts the search steps of targets only.
        if (isTarget && _selectionInteraction?.MousePassthroughMode == SelectionMousePassthroughMode.Hoverable)
        {
            ApplyHoverableModeSearchSteps(created);
        }

        // An incompatible element is still accepted when the activity is uninitialized and the
        // element is an image. Otherwise the saved previous activity type is restored once and
        // then cleared.
        var invalid = isTarget && !await _selectionProcessingService.IsTargetElementCompatibleAsync(ActivityType, created);
        if (invalid && !(ActivityType == SelectionActivityType.Uninitialized && currentElement.ElementType == UIElementType.Image))
        {
            if (currentElement is ITargetAnchorable targetAnchorable)
            {
                SendInvalidTargetTelemetry(targetAnchorable);
            }
            
            await callback.ShowMessageAsync(GetInvalidTargetMessage(created), MessageLevel.Warning);
            if (_previousActivityType != null)
            {
                ActivityType = _previousActivityType.Value;
                _previousActivityType = null;
            }
            return null;
        }

        var appSelector = parentAnchorApp?.Application?.Selector;
        var elementSelector = currentElement?.FullSelector;
        // The check runs only when both selectors are non-empty. An element whose selector is
        // outside the parent application is rejected with a screen scope warning.
        if (!string.IsNullOrWhiteSpace(appSelector) &&
            !string.IsNullOrWhiteSpace(elementSelector) &&
            !_selectorService.IsSameParent(appSelector, elementSelector))
        {
            await callback.ShowMessageAsync(UiPath_UIAutomationNext.ScreenScopeSelectorMessage, MessageLevel.Warning);
            return null;
        }

        // The created element is marked Created and keeps the original click information.
        var newObject = new ElementInfo(parentApp, created, added.Type, ElementStatus.Created)
        {
            ActionInfo = added.ActionInfo
        };

        if (otherElements != null)
        {
            otherElements.Add(newObject);
            return otherElements;
        }

        var changes = new SelectionChanges();

        // With wildcard as the primary search step, semantic anchors are added first, so they
        // precede the target in the change set.
        if (currentElement?.IsPrimarySearchStep(TargetSearchSteps.Wildcard) == true)
        {
            var semanticAnchorElementInfo = GetSemanticAnchorsElementInfo(parentAnchorApp, created).ToList();
            if (semanticAnchorElementInfo.Any())
            {
                semanticAnchorElementInfo.ForEach(otherElement => changes.Add(otherElement));
            }
        }
        changes.Add(newObject);

        if (isTarget && currentElement is ITargetAnchorable targetAnchor)
        {
            UiNodeTelemetryData? uiNodeTelemetryData = null;
            // UI node telemetry is gathered only outside the browser environment. The website is
            // reduced to its registrable domain, or left empty when no URL exists.
            if (!_environmentExecutionService.IsBrowser)
            {
                uiNodeTelemetryData = await _driverService.GetTelemetryDataAsync(created.NodeX);
            }

            var websiteUrl = !string.IsNullOrWhiteSpace(targetAnchor.BrowserURL)
                ? _domainParserService.GetRegistrableDomain(targetAnchor.BrowserURL)
                : string.Empty;
            targetAnchor.SetTelemetryInitialData(uiNodeTelemetryData, websiteUrl);
        }

        // Auto anchors run only for targets, and only when the context enables anchors and the
        // project settings allow them.
        if (isTarget && context.EnabledElementTypes.HasFlag(SelectionElementTypes.Anchor) && TargetingMethodSettings.EnableAnchors)
        {
            performanceLogger?.StepStart("AutoAnchor");
            var scrapeProvider = new ApplicationScrapeProvider(applicationCache, SelectionProvider, _selectionService, Strategy, callback.GetCommandParameters().IgnoredWindowsHandles.Select(h => new IntPtr(h)).ToArray());
            var autoAnchorAsyncResult = await GetAutoAnchorAsync(scrapeProvider, parentApp, created, applicationCache, callback, token);
            var autoAnchor = autoAnchorAsyncResult?.ToList();
            // A null auto-anchor result leaves the step unclosed in the performance log and does
            // not toggle the target.
            if (autoAnchor != null)
            {
                performanceLogger?.StepEnd("AutoAnchor");
                autoAnchor.ForEach(autoAnchorInfo => changes.Add(autoAnchorInfo));

                ToggleTargetUnstableSelector(currentElement, true);
            }
        }

        // Adding an anchor toggles the unstable-selector state of its owner target.
        if (!isTarget)
        {
            ToggleTargetUnstableSelector(owner?.Element, true);
        }

        // Responsiveness is updated over both the existing context and the pending changes.
        _selectionProcessingService.UpdateIsResponsive(context, changes);

        // Skip Runtime Evalution for Folders and Files
        if (createRequest.ActivityType != SelectionActivityType.Folder && createRequest.ActivityType != SelectionActivityType.File)
        {
            try
            {
                // The map ties the created element to the node the user originally indicated, for
                // use during runtime processing. The finally block empties it even when processing
                // fails or throws.
                _targetIndicatedNodeCache[currentElement] = addedElement.NodeX;
                performanceLogger?.StepStart("ProcessRuntimeIfRequired");
                var runtimeResult = await ProcessRuntimeIfRequired(context, changes, applicationCache, callback, token);
                performanceLogger?.StepEnd("ProcessRuntimeIfRequired", $"with {runtimeResult}");
                // A false runtime result rejects the whole change set, anchors included.
                if (!runtimeResult)
                {
                    return null;
                }
            }
            finally
            {
                _targetIndicatedNodeCache.Clear();
            }
        }

        performanceLogger?.Debug?.Write("END");

        // The change set holds any semantic anchors first, then the new element, then any auto
        // anchors.
        return changes;
    }
}
