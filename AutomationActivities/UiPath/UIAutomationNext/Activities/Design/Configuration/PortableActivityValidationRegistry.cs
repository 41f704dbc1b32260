/*
 * Registers a StudioInitializationValidator, built around the given initialization service, with
 * the activity validation service. When the validation service is null, no validator is built or
 * registered and no exception is raised.
 */
using System.Activities.Presentation.Validation;
using System.Activities;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Design.ActivityValidators;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Configuration
{
    internal class PortableActivityValidationRegistry
    {
        public static void Initialize(IActivityValidationService activityValidationService, IInitializationService initializationService)
        {
            activityValidationService?.Register(new StudioInitializationValidator(initializationService));
        }
    }
}
