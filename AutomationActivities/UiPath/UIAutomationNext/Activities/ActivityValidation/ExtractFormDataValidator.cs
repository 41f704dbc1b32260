/*
 * Reports an error when a form-extraction activity has no field mappings, whether the collection
 * is null or empty. Any activity that does not implement IExtractFormDataActivity makes the cast
 * throw.
 */
using System.Activities;
using System.Collections.Generic;
using UiPath.Semantic.Activities.Models;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

using Properties = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

internal class ExtractFormDataValidator : IActivityValidator
{
    public bool IsEnabled => true;
    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var model = (IExtractFormDataActivity)activity;
        
        if (model.FieldMappings.IsNullOrEmpty())
            yield return ActivityValidationMessage.Error(Properties.NoFieldDiscovered);
    }
}
