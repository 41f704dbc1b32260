/*
 * Creates verification strategies for the verify service, either one per explicit verify mode or
 * an automatic one for activities that support it. Each call builds a new strategy instance and
 * passes it only the services it uses. A null result means no strategy applies, which the caller
 * treats as an error.
 */
using UiPath.UIAutomationNext.Activities.ActivityVerification;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class VerifyExecutionStrategyFactory : IVerifyExecutionStrategyFactory
    {
        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IVisionService _visionService;
        private readonly IActivityActionService _activityActionService;

        public VerifyExecutionStrategyFactory(
            IDriverService driverService,
            IDriverAsyncService driverAsyncService,
            IVisionService visionService,
            IActivityActionService activityActionService)
        {
            _visionService = visionService;
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _activityActionService = activityActionService;
        }

        /// <summary>
        /// Appears and Disappears take no services. The text and image checks use the driver, and
        /// the image check also uses vision and activity actions. Any other mode returns null.
        /// </summary>
        public IVerifyExecutionStrategy GetVerifyExecutionStrategy(NVerifyMode mode)
        {
            return mode switch
            {
                NVerifyMode.Appears => new AppearsVerifyExecutionStrategy(),
                NVerifyMode.Disappears => new DisappearsVerifyExecutionStrategy(),
                NVerifyMode.TextChanges => new TextChangesVerifyExecutionStrategy(_driverService),
                NVerifyMode.ImageChanges => new ImageChangesVerifyExecutionStrategy(_driverService, _visionService, _activityActionService),
                _ => null
            };
        }

        /// <summary>
        /// Only an NTypeInto that also implements IAutoVerifyExecutionActivity gets an automatic
        /// strategy; every other activity gets null.
        /// </summary>
        public IVerifyExecutionStrategy GetAutoVerifyExecutionStrategy(IVerifyExecutionActivity activity)
        {
            if (activity is not IAutoVerifyExecutionActivity)
            {
                return null;
            }

            if (activity is NTypeInto)
            {
                return new TypeIntoVerifyExecutionStrategy(_driverService, _driverAsyncService);
            }

            return null;
        }
    }
}
