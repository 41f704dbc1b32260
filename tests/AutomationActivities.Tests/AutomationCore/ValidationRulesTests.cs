using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class ValidationRulesTests
    {
        [Fact]
        public void TheBestStatusOfTheTargetsStepWins()
        {
            var target = new TestTarget("t", null);
            var other = new TestTarget("o", null);
            // Target "t" has both Duplicates and TargetHit for Selector. The better status,
            // TargetHit, is the one expected.
            var result = new ValidationResult
            {
                Validations = new IValidationSearchStep[]
                {
                    new ValidationSearchStep(target, TargetSearchSteps.Selector, ValidationStatus.Duplicates),
                    new ValidationSearchStep(target, TargetSearchSteps.Selector, ValidationStatus.TargetHit),
                    new ValidationSearchStep(target, TargetSearchSteps.Image, ValidationStatus.NoMatches),
                    new ValidationSearchStep(other, TargetSearchSteps.Selector, ValidationStatus.TargetHit),
                },
            };

            // The steps are a mask, so the Selector entries count for Selector | FuzzySelector.
            // Entries for target "o" are ignored.
            Assert.Equal(ValidationStatus.TargetHit, result.GetValidationStatus("t", TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector));
            Assert.Equal(ValidationStatus.NoMatches, result.GetValidationStatus("t", TargetSearchSteps.Image));
            // A step with no entry gives None, and so does a null result.
            Assert.Equal(ValidationStatus.None, result.GetValidationStatus("t", TargetSearchSteps.TextFindAll));
            Assert.Equal(ValidationStatus.None, ((IValidationResult)null).GetValidationStatus("t", TargetSearchSteps.Selector));
        }

        [Fact]
        public void TheActivityAndTheKindOfTargetDecideItsSearchSteps()
        {
            // Click may also search by image and by text, while GetText searches only by
            // selectors.
            Assert.Equal(TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector | TargetSearchSteps.Image | TargetSearchSteps.TextFindAll,
                TargetSearchStepHelper.GetSearchSteps(SelectionActivityType.Click, TargetType.SelectorBased, true));
            Assert.Equal(TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector,
                TargetSearchStepHelper.GetSearchSteps(SelectionActivityType.GetText, TargetType.SelectorBased, true));
            // An anchor is searched as any element, whatever the activity.
            Assert.Equal(TargetSearchSteps.Image,
                TargetSearchStepHelper.GetSearchSteps(SelectionActivityType.GetText, TargetType.ImageBased, false));
        }
    }
}
