using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class TargetSearchStepsExtensions
    {
        /// <summary>
        /// The step finds the element by one of its selectors, through the driver.
        /// </summary>
        public static bool IsSelectorBased(this TargetSearchSteps step)
        {
            switch (step)
            {
                case TargetSearchSteps.Selector:
                case TargetSearchSteps.FullSelector:
                case TargetSearchSteps.FuzzySelector:
                    return true;
                default:
                    return false;
            }
        }
    }
}
