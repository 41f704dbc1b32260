/*
 * Yields a single constraint for NHover activities and none for others. It is the shared
 * InputModeConstraint check with CanSimulatePointOffset and the click-offset simulate warning,
 * backed by the injected selector service.
 */
using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation
{
    internal class HoverConstraintProvider : IActivityConstraintProvider
    {
        /// <summary>
        /// Only passed through to IsPropertyIgnoredSimulate; the provider keeps no other state.
        /// </summary>
        private readonly UiPath.UIAutomationNext.Contracts.ISelectorService _selectorService;

        public HoverConstraintProvider(UiPath.UIAutomationNext.Contracts.ISelectorService selectorService)
        {
            this._selectorService = selectorService;
        }

        public IEnumerable<Constraint> GetConstraints(Activity activity)
        {
            if (!(activity is NHover asHover))
            {
                yield break;
            }

            yield return InputModeConstraint.IsPropertyIgnoredSimulate(asHover, _selectorService, InputModeConstraint.CanSimulatePointOffset, UiPath_UIAutomationNext.PropertyClickOffsetValidationSimulateWarning);
        }
    }
}
