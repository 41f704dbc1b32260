/*
 * Checks data-extraction activities for two configuration problems. It warns about multi-row
 * limits without a next link, and it rejects computer-vision targeting that is mixed with other
 * search steps.
 */
using System.Activities;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ExtractData;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

using Properties = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

internal class ExtractDataValidator : IActivityValidator
{
    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var model = (IDataExtractionActivity)activity;

        if (model.NextLink == null)
        {
            // Only a literal MaximumResults above 1 counts, so an expression or a value of 1
            // raises no warning.
            bool hasMultipleResults = model.MaximumResults.TryGetInArgumentValue(out int value) && value > 1;
            LimitType limitType = model.LimitExtractionTo;
            
            if (hasMultipleResults && limitType == LimitType.MaximumRowsOrHtmlElements)
            {
                yield return ActivityValidationMessage.Warning(
                    Properties.ExtractDataMultiplePagesRowsNoNextButton);
            }
        }
        
        // Computer vision used alone is allowed, but the ComputerVision flag combined with any
        // other search step is an error.
        if (activity is ITargetBase targetBase && targetBase.Target != null &&
            ((Target)targetBase.Target).SearchSteps.HasFlag(TargetSearchSteps.ComputerVision) &&
            ((Target)targetBase.Target).SearchSteps != TargetSearchSteps.ComputerVision)
        {
            yield return ActivityValidationMessage.Error(
                Properties.ExtractDataDoesNotSupportCVCombinedTargeting);
        }
    }

    public bool IsEnabled => true;
}
