/*
 * Turns a rectangle the user draws on screen into an image-based target or anchor element, and
 * exposes two flags that decide when cached application data is refreshed during a selection
 * session. The creation method finds the top application under the rectangle and gets or adds its
 * cache from the shared session data. It refreshes that cache when needed, builds a creation
 * request with absolute and application-relative regions, and packs the result into a set of
 * selection changes. A helper checks installed mobile OCR engines before it resolves an
 * application cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Services;
using UiPath.Shared.Recorder.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not the UiPath.UIAutomationNext.Contracts.ITargetApp.IsStale property of the application should trigger a refresh.
        /// Setting this to true will check the application validity on each start of a selection session
        /// </summary>
        public bool EnableCacheRefreshOnApp
        {
            get
            {
                // Both flags live on the shared session data rather than on this object, so every
                // caller using that session sees the same setting.
                return this._selectionSessionData.EnableCacheRefreshOnApp;
            }
            set
            {
                this._selectionSessionData.EnableCacheRefreshOnApp = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the UiPath.UIAutomationNext.Contracts.ILazySearchCache.IsDirty property of the target should trigger a refresh.
        /// Setting this to true can result in a performance drop
        /// </summary>
        public bool EnableCacheRefreshOnTarget
        {
            get
            {
                return this._selectionSessionData.EnableCacheRefreshOnTarget;
            }
            set
            {
                this._selectionSessionData.EnableCacheRefreshOnTarget = value;
            }
        }

        /// <summary>
        /// Returns null with no changes whenever a step cannot finish: tiny region, no single
        /// parent, no cache, failed refresh, cancellation, or a failed or empty creation response.
        /// Only some of these cases show the user a warning first.
        /// </summary>
        private async Task<ISelectionChanges> CreateRegionElementAsync(ISelectionContext context, IRegionInfo regionInfo, IProgressCallback callback, CancellationToken token)
        {
            var absoluteRegion = regionInfo.Region.ToRectangle();
            // Very small drags are dropped silently. For example, a 4x100 region returns null with
            // no message.
            if (absoluteRegion.Width < 5 || absoluteRegion.Height < 5)
            {
                return null;
            }

            var parameters = callback.GetCommandParameters();
            // A null parent means no single top application covers the area, which is reported as
            // an image spanning different parents.
            var parentNode = await GetTopParentByAreaAsync(absoluteRegion, parameters, token);
            if (parentNode is null)
            {
                await callback.ShowMessageAsync(UiPath_UIAutomationNext.IndicateImageDifferentParentError, MessageLevel.Warning);
                return null;
            }

            var appCache = await _selectionSessionData.GetOrAddApplicationCacheAsync(parentNode);
            if (appCache is null)
            {
                await callback.ShowMessageAsync(UiPath_UIAutomationNext.OpenApplicationError, MessageLevel.Warning);
                return null;
            }

            // The first Target already recorded for the same application decides the role. If one
            // exists, the new image becomes an anchor owned by it; otherwise the image becomes the
            // target.
            var existingTarget = context.Elements.FirstOrDefault(e => e.Application == regionInfo.Application && e.Type == ElementType.Target)?.Element as ITargetDescriptorElement;
            var isTarget = existingTarget is null;
            var app = regionInfo.Application as IApplicationDescriptorElement;

            // A refresh happens when the cache is dirty, or when a target is being created and
            // EnableCacheRefreshOnTarget is on. If no refresh runs, a null app stays null and the
            // request carries no app node.
            if (appCache.IsDirty || (isTarget && EnableCacheRefreshOnTarget))
            {
                var liveApp = await RefreshApplicationSessionData(parentNode, callback, true, token);
                if (liveApp is null)
                {
                    return null;
                }

                if (app is null)
                {
                    app = await CreateApplicationDescriptor(liveApp, callback, token);
                    // With no element types enabled, the new descriptor's combined area is reset
                    // to the drawn region. Its previous top-most area is added back only when it
                    // is non-empty.
                    if (context.EnabledElementTypes == 0 && app is ApplicationDescriptorElement appDescriptor)
                    {
                        var topMostArea = appDescriptor.CombinedArea.TopMostArea;
                        appDescriptor.CombinedArea = new CombinedArea(regionInfo.Region);
                        if (topMostArea != RectangleF.Empty)
                        {
                            appDescriptor.CombinedArea.Add(topMostArea, true);
                        }
                    }
                }
            }

            // Cancellation is checked here, after the possible refresh and before the toast and
            // request are built.
            if (token.IsCancellationRequested)
            {
                return null;
            }

            callback.ShowToast(string.Format(UiPath_UIAutomationNext.CollectingInformation, isTarget ? UiPath_UIAutomationNext.Target : UiPath_UIAutomationNext.Anchor));

            // The client region is the drawn region taken relative to the cache's application
            // area, so it is independent of where the window sits on screen.
            var clientRegion = RelativeToApplication(regionInfo.Region, ((ILazySearchCache)appCache).ApplicationArea).ToRectangle();
            var request = new CreateElementRequest
            {
                TargetType = TargetType.Image,
                ImageAbsoluteRegion = absoluteRegion,
                ImageClientRegion = clientRegion,
                ActivityType = isTarget ? ActivityType : SelectionActivityType.None,
                IsTarget = isTarget,
                OwnerTarget = existingTarget?.Element as ITargetAnchorable,
                NodeX = _driverService.Clone(((ILazySearchCache)appCache).Application, clientRegion),
                AppNodeX = app?.NodeX,
                ApplicationCache = appCache,
                TargetApplication = app?.Application,
            };

            // A non-blank error message wins over any created element and is shown as a warning. A
            // null response, or one with nothing created, returns null quietly.
            var response = await _selectionSessionData.CreateAsync(request, token);
            if (!string.IsNullOrWhiteSpace(response?.ErrorMessage))
            {
                await callback.ShowMessageAsync(response.ErrorMessage, MessageLevel.Warning);
                return null;
            }

            var created = response?.Created;
            if (created is null)
            {
                return null;
            }

            var changes = new SelectionChanges();
            // The created element is added as Valid, under the same app descriptor used in the
            // request.
            changes.Add(new ElementInfo(app, created, isTarget ? ElementType.Target : ElementType.Anchor, ElementStatus.Valid, null));

            // In Change mode, the last anchor already recorded for this app is removed from the
            // changes, so the new anchor replaces it instead of stacking.
            if (!isTarget && context.AnchorMode == AnchorMode.Change)
            {
                var previousAnchor = context.Elements.LastOrDefault(e => e.Application == app && e.Type == ElementType.Anchor);
                if (previousAnchor != null)
                {
                    changes.Remove(previousAnchor);
                }
            }

            if (!isTarget)
            {
                // Lookups run over the context merged with the pending changes. The target's
                // selector flag is therefore set from whether any anchor for this app remains
                // after the addition and any removal.
                var contextWithChanges = new SelectionContextWithChanges(context, changes);
                if (contextWithChanges.Find(e => e.Type == ElementType.Target && e.Application == app)?.Element is ITargetDescriptorElement target)
                {
                    ToggleTargetUnstableSelector(target.Element, contextWithChanges.Any(e => e.Type == ElementType.Anchor && e.Application == app));
                }
            }

            // Runtime processing runs only when some element types are enabled, matching the
            // combined-area reset above, which runs only when none are.
            if (context.EnabledElementTypes != 0)
            {
                await ProcessRuntimeIfRequired(context, changes, appCache, callback, token);
            }

            return changes;
        }

        // this is a static method because UiPath.OCR.Activities.Design current embeds the RecorderDescriptorProvider,
        // and it uses the method to calculate the client image region
        private static RectangleF RelativeToApplication(RectangleF absoluteRegion, RectangleF appArea)
        {
            // This helper also produces the client region passed in the creation request.
            return absoluteRegion.Minus(appArea);
        }

        /// <summary>
        /// Only ApplicationId and ApplicationCache are filled by the code here; Area and Windows
        /// keep their defaults.
        /// </summary>
        private class ApplicationInfo
        {
            public IUiNodeX ApplicationId;
            public IApplicationCache ApplicationCache;
            public CombinedArea Area;
            public IApplicationWindows Windows;
        }

        /// <summary>
        /// Failures return an info object with null fields rather than null itself, so callers must
        /// test the fields. Targets that are not mobile skip the engine checks and go straight to
        /// the cache.
        /// </summary>
        private async Task<ApplicationInfo> IsCorrectOCREngine2(IUiNodeX node, TargetAppModel target, IProgressCallback callback, CancellationToken cancellationToken)
        {
            if (target.Type is UIAutomationNext.Enums.TargetType.Mobile)
            {
                // Only installed engines count. The filter is deferred, so it is evaluated again
                // by Any and by FirstOrDefault.
                var engines = node.QueryMobileOCRSettings().Where(q => q.IsInstalled);

                if (!engines.Any())
                {
                    DriverErrorHandler.Handle(callback, Severity.Error, OCR.Activities.Engine.UiPath_OCR.NoEngine_DriverErrorDescriptorMessage, LogMessageType.Both);
                    return new() { ApplicationId = null, ApplicationCache = null };
                }
                // A specific engine is required only when runtime validation is on and an OCR mode
                // is set. The first engine whose display configuration contains the mode, ignoring
                // case, is accepted.
                if (target.RuntimeValidation && !string.IsNullOrEmpty(target.OCRMode))
                {
                    var engine = engines.FirstOrDefault(q => q.DisplayConfiguration.IndexOf(target.OCRMode, StringComparison.OrdinalIgnoreCase) > -1);
                    if (engine is null)
                    {
                        DriverErrorHandler.Handle(callback, Severity.Error, string.Format(OCR.Activities.Engine.UiPath_OCR.OCREngineUnavailable_DriverErrorDescriptorMessageFormat, target.OCRMode), LogMessageType.Both);
                        return new() { ApplicationId = null, ApplicationCache = null };
                    }
                }
            }

            // If no cache is found, both returned fields are null.
            var result = await _selectionSessionData.GetOrAddApplicationCacheAsync(node);
            return new() { ApplicationId = result?.Application, ApplicationCache = result };
        }
    }
}
