/*
 * Attaches screenshots of a captured selection to its target elements. For a single selection
 * result, and for each step of a Wingman step collection, it finds the element marked as Target.
 * If that element's inner element can hold an informative screenshot and a base64 snapshot is
 * present, it saves the snapshot through the screenshot service and stores the returned value on
 * the target. Steps are handled one after another, and each save is awaited before the next step
 * starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class SelectionResultProcessor
    {
        private readonly IScreenshotService _screenshotService;
        public SelectionResultProcessor(IScreenshotService screenshotService)
        {
            _screenshotService = screenshotService;
        }
        public async Task ProcessApplicationDataAsync(ISelectionApplicationData applicationData)
        {
            await SaveScreenshotAsync(applicationData);
        }
        public async Task SaveWingmanStepsScreenshots(ICollection<WingmanStepData> wingmanSteps)
        {
            foreach (var wizardStep in wingmanSteps)
            {
                // SingleOrDefault throws InvalidOperationException when a step has more than one
                // Target element; a step with no Target yields null and is skipped.
                var element = wizardStep.Elements.SingleOrDefault(e => e.Type == ElementType.Target);
                if (element?.Element is ITargetDescriptorElement target)
                {
                    var targetElement = target.Element;
                    // A step without a snapshot gets no screenshot, and the loop goes on to the
                    // next step.
                    if (targetElement is ITargetAnchorable targetAnchorable && wizardStep.SnapshotBase64 != null)
                    {
                        var screenshot = await _screenshotService.SaveScreenshotAsync(wizardStep.SnapshotBase64);
                        targetAnchorable.InformativeScreenshot = screenshot;
                    }
                }
            }
        }

        private async Task SaveScreenshotAsync(ISelectionApplicationData applicationData)
        {
            // The property pattern `is not { }` is a null test, so this returns when the data or
            // its snapshot is null.
            if (applicationData?.SelectionSnapshotBase64 is not { })
            {
                return;
            }
            // Unlike the Wingman step loop, FirstOrDefault takes the first Target when several are
            // present, so this never throws on duplicates.
            var element = applicationData.Elements.FirstOrDefault(e => e.Type == ElementType.Target);
            if (element?.Element is ITargetDescriptorElement target)
            {
                var targetElement = target.Element;
                if (targetElement is ITargetAnchorable targetAnchorable)
                {
                    var screenshot = await _screenshotService.SaveScreenshotAsync(applicationData.SelectionSnapshotBase64);
                    targetAnchorable.InformativeScreenshot = screenshot;
                }
            }
        }
    }
}
