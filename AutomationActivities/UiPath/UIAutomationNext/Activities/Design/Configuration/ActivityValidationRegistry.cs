/*
 * Registers two design-time validators with the activity validation service, each built with the
 * Studio service; when the validation service is null, nothing is registered.
 */
using UiPath.UIAutomationNext.Activities.Design.ActivityValidators;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Configuration
{
    internal static class ActivityValidationRegistry
    {
        public static void Initialize(IActivityValidationService activityValidationService, IStudioService studioService)
        {
            // The null-conditional skips both registrations without throwing, and the order fixes
            // which validator is added first.
            activityValidationService?.Register(new ObjectRepositoryEnforcedValidator(studioService));
            activityValidationService?.Register(new StudioCompatibilityValidator(studioService));
        }
    }
}
