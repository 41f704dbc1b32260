/*
 * Turns a recovery detection into a new target for a UI activity and applies it in the designer.
 * Apply checks the request and builds a TargetAnchorable from the detection's enhanced or inferred
 * DTO. It then runs the per-target fixes on the target and each anchor, marshals onto the
 * dispatcher and writes the target into the activity's "Target" property. When the preview view
 * model has an object container, the user must confirm an Edit indication; otherwise the previous
 * target is put back. The static fixes turn off search steps that lack the data they need and fill
 * the argument properties from their string values.
 */
using System;
using System.Activities;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers
{
    internal class AlternativeTargetSetHandler : IRecommendationHandler
    {
        /// <summary>
        /// Converts selector strings into workflow arguments for the fuzzy and full selector fixes,
        /// and converts the detection DTO into a target.
        /// </summary>
        private readonly IArgumentStringViewService _argumentsStringViewService;
        private readonly IDispatcherService _dispatcher;
        private readonly IScreenshotService _screenshotService;
        private readonly IWorkflowService _workflowService;

        public AlternativeTargetSetHandler(
            IArgumentStringViewService argumentsStringViewService,
            IDispatcherService dispatcher,
            IScreenshotService screenshotService,
            IWorkflowService workflowService)
        {
            _argumentsStringViewService = argumentsStringViewService;
            _dispatcher = dispatcher;
            _screenshotService = screenshotService;
            _workflowService = workflowService;
        }

        public async Task<RecommendationApplyResult> Apply(RecommendationHandleRequest request)
        {
            // Only activities whose current value derives from TargetBase can take a replacement
            // target.
            if (request.ModelItem.GetCurrentValue() is not TargetBase)
            {
                return RecommendationApplyResult.Failed("Target activity is not valid");
            }

            if (request.Detection is not TargetDetection targetDetection)
            {
                return RecommendationApplyResult.Failed("Target activity is not valid");
            }

            // The enhanced DTO wins when both exist; the inferred one is only a fallback.
            var enhancedTargetDto = targetDetection.EnhancedTargetDto ?? targetDetection.InferredTargetDto;
            var targetToSet = enhancedTargetDto?.FromTargetDto(_argumentsStringViewService);
            
            if (targetToSet == null)
            {
                return RecommendationApplyResult.Failed("Target activity is not valid");
            }

            // Post-processing runs before the dispatcher hop, so the screenshot save is awaited
            // off the designer call.
            await PostProcessTargetToSet(targetToSet, targetDetection.TargetImage);
            
            // ModelItem edits and the indicate UI go through the dispatcher.
            return await _dispatcher.InvokeAsync(() => ApplyTargetToActivity(request, targetToSet));
        }
        
        private async Task<RecommendationApplyResult> ApplyTargetToActivity(RecommendationHandleRequest request, TargetAnchorable targetToSet)
        {
            try
            {
                // FocusActivity never throws and its result is ignored, so a failed highlight does
                // not stop the apply.
                await FocusActivity(request.CollectedData);

                // The view model may not exist until the highlighted activity is shown, so Retry
                // polls for it, waiting 100 ms before each read.
                var targetPreviewViewModel = await Retry<IBaseTargetPreviewViewModel>.DoAsync(async () =>
                {
                    await Task.Delay(100);
                    return request.ModelItem.GetViewModels().FirstOrDefault();
                }, 5000, 0, null, false, true);

                if (targetPreviewViewModel == null)
                {
                    return RecommendationApplyResult.Failed();
                }

                // Kept so the change can be undone if the user cancels the indication.
                var originalTarget =
                    request.ModelItem.Properties["Target"]?.Value?.GetCurrentValue();

                // The new target is set before indicating so that the Edit indication starts from
                // it.
                request.ModelItem.Properties["Target"]?.SetValue(targetToSet);

                // A view model of another type, or one with no object container, skips indication,
                // and the result is Applied with the new target left in place.
                if (targetPreviewViewModel is BaseTargetPreviewViewModel btpv && btpv.ObjectContainerViewModel != null)
                {
                    await btpv.ObjectContainerViewModel.ResetObjectLink();

                    var indicateResult = await btpv.IndicateAsync(IndicateMode.Edit);

                    // Anything but Confirm, such as a cancelled indication, restores the original
                    // target and reports Canceled rather than Failed.
                    if (indicateResult.SelectionResult != IndicateSelectionResult.Confirm)
                    {
                        request.ModelItem.Properties["Target"]?.SetValue(originalTarget);

                        return RecommendationApplyResult.Canceled();
                    }

                    // An element reused from the object repository is not added again; a new one
                    // is added only when auto-add is on.
                    if (!indicateResult.IsObjectRepositoryReused && btpv.ObjectContainerViewModel.IsAutoAddEnabled())
                    {
                        await btpv.ObjectContainerViewModel.AddToLibraryAsync(false);
                    }
                }
            }
            catch
            {
                return RecommendationApplyResult.Failed();
            }

            return RecommendationApplyResult.Applied();
        }

        private async Task PostProcessTargetToSet(TargetAnchorable targetToSet, string tdTargetImage)
        {
            // Fixes apply to the main target and each anchor alike, in this order.
            foreach (var target in targetToSet.GetTargetAndAnchors())
            {
                ApplyScopeFixes(target);
                DisableImageSearchStepIfNecessary(target);
                DisableTextSearchStepIfNecessary(target);
                ApplyFuzzySelectorFixIfNecessary(target);
                ApplyFullSelectorFixIfNecessary(target);
            }

            // Runs after every step has been enabled or disabled by the loop.
            targetToSet.CleanupUnusedSteps();

            // A null image leaves InformativeScreenshot as it came from the DTO.
            if (tdTargetImage != null)
            {
                var savedPath = await _screenshotService.SaveScreenshotAsync(tdTargetImage);
                targetToSet.InformativeScreenshot = savedPath;
            }
        }

        private async Task<bool> FocusActivity(ActivityRuntimeCollectedData content)
        {
            try
            {
                // Both the workflow file and the activity reference are required; a blank value of
                // either means there is nothing to highlight.
                var (filePath, activityRef) = content.GetWorkflowNameAndActivityRef();
                if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(activityRef))
                {
                    return false;
                }

                await _workflowService.HighlightActivity(filePath, activityRef);
            }
            catch
            {
                return false;
            }
            return true;
        }
        
        internal static void ApplyScopeFixes(IArgumentTarget target)
        {
            // Only TargetAnchorable carries a scope selector; anchors of other types pass through
            // unchanged.
            if (target is not TargetAnchorable targetAnchorable)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(targetAnchorable.ScopeSelector))
            {
                // A blank ScopeSelector leaves ScopeSelectorArgument as it was.
                targetAnchorable.ScopeSelectorArgument = InArgument<string>.FromValue(targetAnchorable.ScopeSelector);
            }
        }

        internal static void DisableImageSearchStepIfNecessary(IArgumentTarget target)
        {
            // Image recognition stays enabled only if an image is present: the flag set plus a
            // blank ImageBase64 disables it.
            if (!target.SearchSteps.HasFlag(TargetSearchSteps.ImageRecognition))
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(target.ImageBase64))
            {
                return;
            }

            target.Disable(TargetSearchSteps.ImageRecognition);
        }

        internal static void DisableTextSearchStepIfNecessary(IArgumentTarget target)
        {
            if (!target.SearchSteps.HasFlag(TargetSearchSteps.Ocr))
            {
                target.Disable(TargetSearchSteps.Ocr);
                return;
            }

            // OCR is disabled for ColumnCoordinateOffsetOCR, and for Template when there is no
            // image to read.
            if (target.CvType == UIVisionCategoryType.ColumnCoordinateOffsetOCR)
            {
                target.Disable(TargetSearchSteps.Ocr);
                return;
            }

            if (target.CvType == UIVisionCategoryType.Template &&
                string.IsNullOrWhiteSpace(target.ImageBase64))
            {
                target.Disable(TargetSearchSteps.Ocr);
                return;
            }

            // In every other case OCR stays on and CvTextArgument is replaced with a literal of
            // CvText, overwriting any previous argument.
            target.CvTextArgument = InArgument<string>.FromValue(target.CvText);
        }

        private void ApplyFuzzySelectorFixIfNecessary(IArgumentTarget target)
        {
            if (!target.SearchSteps.HasFlag(TargetSearchSteps.FuzzySelector))
            {
                return;
            }

            // A fuzzy step with a blank partial selector is disabled, since there is nothing to
            // match.
            if (string.IsNullOrWhiteSpace(target.FuzzyPartialSelector))
            {
                target.Disable(TargetSearchSteps.FuzzySelector);
                return;
            }

            // ??= keeps an argument that already exists; only a missing one is built from the
            // string view.
            target.FuzzySelectorArgument ??=
                _argumentsStringViewService.StringViewToArgument(target.FuzzyPartialSelector, true);
        }

        private void ApplyFullSelectorFixIfNecessary(IArgumentTarget target)
        {
            if (!target.SearchSteps.HasFlag(TargetSearchSteps.Selector))
            {
                return;
            }

            // Mirrors the fuzzy fix: disable when PartialSelector is blank; otherwise fill
            // FullSelectorArgument only if it is null.
            if (string.IsNullOrWhiteSpace(target.PartialSelector))
            {
                target.Disable(TargetSearchSteps.Selector);
                return;
            }

            target.FullSelectorArgument ??=
                _argumentsStringViewService.StringViewToArgument(target.PartialSelector, true);
        }
    }
}
