/*
 * Validates against the shared initialization service's result rather than the activity, reporting
 * one error when initialization is not valid. The error text depends on whether the platform is
 * Studio Web and whether the service's browser extension is in preview.
 */
using System.Activities;
using System.Collections.Generic;

using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

using static UiPath.UIAutomationNext.Extensions.IPlatformInfoExtensions;
using static UiPath.UIAutomationNext.Enums.NBrowserTypeExtensions;
using static UiPath.UIAutomationNext.Services.PlatformInfo;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityValidators
{
    internal class StudioInitializationValidator : IActivityValidator
    {
        private readonly IInitializationService _initializationService;
        /// <summary>
        /// Constant true, so this validator cannot be switched off.
        /// </summary>
        public bool IsEnabled => true;

        public StudioInitializationValidator(IInitializationService initializationService)
        {
            _initializationService = initializationService;
        }

        public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
        {
            // The method is an iterator, so the service is queried only when the returned sequence
            // is enumerated, and the activity argument is never read.
            var result = _initializationService.GetInitializationResult();

            if (!result.IsValid())
            {
                var isStudioWeb = Instance.IsStudioWeb();
                var isExtensionPreview = _initializationService.BrowserType.IsExtensionInPreview();

                // At most one error is yielded, with an empty second argument, and a valid result
                // gives an empty sequence.
                yield return ActivityValidationMessage.Error(result.ToValidationErrorMessage(isStudioWeb, isExtensionPreview), "");
            }
        }
    }
}
