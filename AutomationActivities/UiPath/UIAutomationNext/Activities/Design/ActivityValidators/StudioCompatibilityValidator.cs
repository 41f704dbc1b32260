/*
 * Flags activities that implement IExtractFormDataActivity with an error unless the studio reports
 * support for custom type generation. Every other activity passes, and this validator is always
 * enabled.
 */
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityValidators
{
    internal class StudioCompatibilityValidator : IActivityValidator
    {
        private readonly IStudioService _studioService;

        public StudioCompatibilityValidator(IStudioService studioService)
        {
            _studioService = studioService;
        }

        public bool IsEnabled => true;

        public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
        {
            if (activity is IExtractFormDataActivity)
            {
                return ValidateExtractFormDataActivity();
            }

            return Enumerable.Empty<ActivityValidationMessage>();
        }

        private IEnumerable<ActivityValidationMessage> ValidateExtractFormDataActivity()
        {
            // A null studio service counts as unsupported, so the error is also produced when
            // _studioService is null.
            if (_studioService?.IsCustomTypeGenerationSupported ?? false)
            {
                yield break;
            }

            yield return ActivityValidationMessage.Error(UiPath_UIAutomationNext.ActivitySupportedInStudio2310);
        }
    }
}
