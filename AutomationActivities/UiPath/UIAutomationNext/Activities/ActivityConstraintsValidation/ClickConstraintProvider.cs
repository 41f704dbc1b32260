/*
 * Supplies design-time constraints for NClick activities and yields nothing for any other
 * activity. It produces two constraints. The first walks the parent chain to the owning
 * NApplicationCard and warns when simulated input can't perform the configured click. The second
 * is the shared InputModeConstraint check, using CanSimulatePointOffset and the click-offset
 * simulate warning message. Both consult the injected selector service.
 */
using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation
{
    internal class ClickConstraintProvider : IActivityConstraintProvider
    {
        private readonly UiPath.UIAutomationNext.Contracts.ISelectorService _selectorService;

        public ClickConstraintProvider(UiPath.UIAutomationNext.Contracts.ISelectorService selectorService)
        {
            this._selectorService = selectorService;
        }

        public IEnumerable<Constraint> GetConstraints(Activity activity)
        {
            if (!(activity is NClick asClick))
            {
                yield break;
            }

            yield return IsSimulateValid(asClick, isWarning: true);
            yield return InputModeConstraint.IsPropertyIgnoredSimulate(asClick, _selectorService, InputModeConstraint.CanSimulatePointOffset, UiPath_UIAutomationNext.PropertyClickOffsetValidationSimulateWarning);
        }

        /// <summary>
        /// The predicate is false only when OnCheckSimulateValid returns true, which pairs it with
        /// the UnsupportedSimulateInput hint, raised as a warning here. blockingCases delegates to
        /// FindOwnerAppCard to pick the click's owning card.
        /// </summary>
        private Constraint IsSimulateValid(NClick activity, bool isWarning)
            => ActivityConstraints.CheckParentChain<Activity, NApplicationCard>(
                blockingCases: (scope, card) =>
                {
                    var isBlockingCase = InputModeConstraint.FindOwnerAppCard(activity, scope, card);

                    return isBlockingCase;
                },
                predicate: card => !OnCheckSimulateValid(activity, card),
                _ => UiPath_UIAutomationNext.UnsupportedSimulateInput,
                isWarning);

        /// <summary>
        /// Returns true only in the problem case: the click uses simulate on an NApplicationCard
        /// scope, the type, button and modifier combination can't be simulated, and the selector
        /// service rejects the scope selector. Any other scope, including one that isn't a card,
        /// yields false.
        /// </summary>
        private bool OnCheckSimulateValid(NClick click, Activity scope)
        {
            if (scope is NApplicationCard card && click.UsesSimulate(card))
            {
                // A missing property or a null literal result falls back to the enum default, so
                // each of these three values is always defined.
                var clickType = click.ClickType?.GetArgumentLiteralValue() ?? default(NClickType);
                var mouseButton = click.MouseButton?.GetArgumentLiteralValue() ?? default(NMouseButton);
                var keyModifiers = click.KeyModifiers?.GetArgumentLiteralValue() ?? default(NKeyModifiers);
                if (InputModeConstraint.CanSimulateInput(clickType, mouseButton, keyModifiers))
                {
                    return false;
                }

                TargetApp? cardTarget = card.TargetApp;
                // The click's own target scope selector wins. The card's selector is used only
                // when that is null, and both may end up null.
                string? scopeSelector = click.Target?.ScopeSelectorArgument.GetInArgumentValue() ?? cardTarget?.Selector.GetInArgumentValue();
                if (_selectorService.CanSimulateClick(scopeSelector))
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
