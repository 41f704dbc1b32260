/*
 * Resolves what lies under a screen point during recording into descriptors: the element or
 * application found there, plus a descriptor for the application that owns a target.
 * GetElementAtPositionAsyncWithDriver asks SelectionProvider for the node at the point, builds the
 * element through GetDescriptorElementAsync, picks a rendering from the selection result, and,
 * when the context already holds applications, matches the node to one of them and checks its
 * region. GetTargetApplicationAsync turns a live application node into a TargetAppModel. The model
 * comes from the cache in _lastApplication, from annotation, or from the node's selector. It
 * stores each result back in _lastApplication, so consecutive calls for the same process reuse one
 * model.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Enums;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Recorder;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider
    {
        /// <summary>
        /// Returns null when the node has no process id, when annotation yields no TargetAppModel,
        /// or when GetApplicationInfo returns null. Otherwise it wraps the model with the node's
        /// windows and combined area.
        /// </summary>
        private async Task<IApplicationDescriptorElement> GetTargetApplicationAsync(IUiNodeX liveApp, IProgressCallback callback, CancellationToken token)
        {
            var processId = await _driverService.GetProcessIdAsync(liveApp);
            if (!processId.HasValue) return null;

            var isBrowser = await _driverService.IsBrowserAsync(liveApp);
            // The cache is reused only if it holds a model for the same process and its stored
            // node is still valid.
            var isSameApplication = _lastApplication?.Application != null && _lastApplication.ProcessId == processId.Value &&
                             await _driverService.IsValidAsync(_lastApplication.UiNodeX);
            if (isSameApplication)
            {
                // For browsers a matching process id is not enough; the cached node must also
                // equal liveApp.
                isSameApplication = !isBrowser || await _driverService.AreEqualAsync(liveApp, _lastApplication.UiNodeX);
            }

            TargetAppModel targetModel;
            if (isSameApplication)
            {
                targetModel = _lastApplication.Application;
            }
            else if (CollectApplicationDataMode == CollectApplicationDataMode.AnnotateApp)
            {
                // The recorder UI is hidden while the application is created and restored
                // afterwards.
                await callback.HideUIIfNeededAsync();
                ITargetApp target = await _driverApplicationService.CreateApplicationAsync(liveApp, token);
                // If the created application is not a TargetAppModel, targetModel is null here and
                // no attach mode is set.
                targetModel = target as TargetAppModel;
                if (targetModel != null)
                    targetModel.AttachMode = NAppAttachMode.Annotation;
                await callback.RestoreUIIfNeededAsync();
            }
            else
            {
                // always properties
                var selector = await _driverService.GetSelectorSafeAsync(liveApp);
                // The second argument to GetBrowserType is passed as true; the browser type is
                // derived from the selector read just above.
                var browserType = _selectorService.GetBrowserType(selector, true);
                targetModel = new TargetAppModel
                {
                    Selector = selector,
                    BrowserType = browserType,
                    IsExactTitleEnabled = true,
                    AttachMode = NAppAttachMode.Properties,
                    Url = await _driverService.GetAttributeAsync<string>(liveApp, UiNodeAttribute.Url)
                };
                // Set after the object initializer so it acts on the finished selector and browser
                // type.
                targetModel.SetDesignTimeSelectorVariantTypes();
            }
            
            // The cache is written even when targetModel is null, but such an entry is never
            // reused because the reuse check requires a non-null Application.
            _lastApplication = new TargetApplicationCache(processId.Value, liveApp, targetModel);

            if (targetModel is null)
                return null;

            targetModel.IsInferredFromTarget = true;
            // This call gets CancellationToken.None, so the caller's token does not stop it.
            var info = await GetApplicationInfo(targetModel, liveApp, CancellationToken.None);

            if (info == null)
                return null;
            
            return new ApplicationDescriptorElement(targetModel) 
            { 
                NodeX = liveApp, 
                ApplicationWindows = info.Windows, 
                CombinedArea = info.Area 
            };
        }

        /// <summary>
        /// Returns null when cancelled, when no node or descriptor is found, when the node's
        /// project section has selectors disabled, when an Application pick did not return
        /// NodeFound, or when the region check fails.
        /// </summary>
        private async Task<ElementInfo> GetElementAtPositionAsyncWithDriver(
            IProgressCallback callback,
            Point point,
            ElementType elementType,
            ISelectionContext context,
            CancellationToken token,
            IPerformanceLogger perfLogger = null)
        {
            ElementRendering rendering;
            var ignoredWindows = callback.GetCommandParameters().IgnoredWindowsHandles;

            // ActivityType is sent only for Element picks; Application and Target picks use the
            // default activity type.
            var req = new NodeAtPositionRequest
            {
                Point = point,
                Strategy = Strategy,
                SelectionType = elementType == ElementType.Target
                    ? SelectionType.Target
                    : SelectionType.Application,
                ActivityType = elementType == ElementType.Element ? ActivityType : SelectionActivityType.Default,
                IgnoredWindowsHandles = ignoredWindows
            };

            perfLogger?.Debug?.Write($"Request={req}");

            INodeAtPositionResponse res = await SelectionProvider.GetNodeAtPositionAsync(req, token);
            IUiNodeX liveApp = res?.Node;

            if (token.IsCancellationRequested || liveApp is null) return null;

            // The disabled-selector filter applies only to non-Target picks with a found node and
            // at least one application already in the context.
            if (elementType != ElementType.Target &&
                res.ResultCode == SelectionResultCode.NodeFound &&
                context.Applications.Count > 0 &&
                _sectionsWithDisabledSelector?.Count > 0)
            {
                var subsystem = await _driverService.GetSubsystemAsync(liveApp);
                var projectType = _selectionProcessingService.GetProjectSettingsSection(subsystem);
                if (_sectionsWithDisabledSelector.Contains(projectType))
                    return null;
            }

            var element = await GetDescriptorElementAsync(liveApp, elementType, point);

            if (element == null) {
                perfLogger?.Debug?.Write("GetDescriptorElementAsync returned NULL");
                return null;
            }

            // This check comes after the descriptor is built, so an Application pick without
            // NodeFound still logs nothing and just yields null.
            if (res.ResultCode != SelectionResultCode.NodeFound && elementType == ElementType.Application)
                return null;

            // With validation off, every result is treated as NodeFound, so the rendering never
            // reflects a failed lookup.
            element.SelectionResult = IsValidationEnabled ? res.ResultCode : SelectionResultCode.NodeFound;

            rendering = element.SelectionResult.GetElementRendering();

            if (rendering is not null && 
                rendering.Type == ElementRenderingType.Message &&
                element.SelectionResult == SelectionResultCode.ComputerVisionCallRequired)
            {
                // While computer vision is being prepared or loading, the message is replaced with
                // a loading message.
                if (_preparingToTriggerComputerVision || (_helperViewModel?.IsComputerVisionLoading ?? false))
                {
                    rendering = ElementRendering.AsOnlyMessageNoFill(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.LoadingComputerVisionNoDots, true);
                }
            }
   
            ElementInfo elementInfo = new ElementInfo(null, element, elementType, ElementStatus.Valid, rendering);

            // Target picks take the window rendering when one is available and skip application
            // matching and region checks.
            if (elementType == ElementType.Target)
            {
                var rect = await GetWindowRenderingAsync(element, elementInfo.Rendering);
                if (rect != null) elementInfo.Rendering = rect;

                perfLogger?.Debug?.Write("Window OK");
                return elementInfo;
            }

            // With no applications yet there is nothing to match against, so the element is
            // returned as is.
            if (context.Applications.Count == 0) {
                if (res.ResultCode == SelectionResultCode.NodeFound &&
                    SelectionProvider.IsWindowModeEnforced)
                {
                    elementInfo.Rendering = ElementRendering.AsWindow;
                }

                perfLogger?.Debug?.Write("NO Applications");
                return elementInfo;
            }

            // The element is paired with the context application whose node is the same as the
            // picked node, if any.
            var app = context.Applications.FirstOrDefault(elem => elem.UiNodeX.IsSameNode(liveApp));
            elementInfo = new ElementInfo(app, element, elementType, ElementStatus.Valid, rendering);

            if (res.ResultCode == SelectionResultCode.NodeFound &&
                SelectionProvider.IsWindowModeEnforced)
            {
                elementInfo.Rendering = ElementRendering.AsWindow;
            }
            
            // A matched application with a result other than NodeFound is returned without a
            // region check.
            if (app is not null &&
                res.ResultCode != SelectionResultCode.NodeFound)
                return elementInfo;

            // The region check runs only when an application matched; an element outside the valid
            // region yields null.
            if (app != null && !await _selectionProcessingService.IsValidRegionAsync(ActivityType, liveApp, element.Region,
                                                                   app, elementType, context))
            {
                perfLogger?.Debug?.Write($"INVALID Region - AppRegion={app?.Region}, ElemRegion={element.Region}");
                return null;
            }

            perfLogger?.Debug?.Write("Element OK");
            return elementInfo;
        }
    }
}
