/*
 * Decides which methods a runtime target search may use, based on the target type and on the
 * activity that acts on the target, and combines them into one TargetSearchSteps value.
 * GetSearchSteps ORs together the steps that GetSearchStepsInternal yields. The three
 * Is...Supported checks decide the selector, image and text groups.
 */
using UiPath.UIAutomationNext.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Models
{
    internal static class TargetSearchStepHelper
    {
        public static IEnumerable<TargetSearchSteps> GetAllSearchStepsEnumerable()
        {
            // Every enum value except None, in ascending value order.
            return ((TargetSearchSteps[])Enum.GetValues(typeof(TargetSearchSteps))).Where((TargetSearchSteps s) => s != TargetSearchSteps.None).OfType<TargetSearchSteps>();
        }

        public static TargetSearchSteps GetSearchSteps(SelectionActivityType targetActivityType, TargetType targetType, bool isTarget)
        {
            var steps = TargetSearchSteps.None;
            // A Click on a selector-based target gives Selector, FuzzySelector and Image, plus
            // TextFindAll when the feature is on. A TypeInto on the same target gives only
            // Selector, FuzzySelector and Image.
            GetSearchStepsInternal(targetActivityType, targetType, isTarget).ForEach(s => steps |= s);
            return steps;
        }

        private static IEnumerable<TargetSearchSteps> GetSearchStepsInternal(SelectionActivityType targetActivityType, TargetType targetType, bool isTarget)
        {
            // When isTarget is false, the activity is replaced by UnKnown. That falls to the
            // default case of both checks below, so image and text are allowed unless the target
            // is image-based.
            var activityType = isTarget ? targetActivityType : SelectionActivityType.UnKnown;

            if (IsSelectorSupported(targetType))
            {
                yield return TargetSearchSteps.Selector;
                yield return TargetSearchSteps.FuzzySelector;
            }

            if (IsImageSupported(activityType))
            {
                yield return TargetSearchSteps.Image;
            }

            // Text search also needs the TextFindAll feature switch to be on.
            if (IsTextSupported(activityType, targetType) && Features.EnableTextFindAll)
            {
                yield return TargetSearchSteps.TextFindAll;
            }
        }

        public static bool IsSelectorSupported(TargetType targetType)
        {
            return targetType == TargetType.SelectorBased;
        }

        public static bool IsImageSupported(SelectionActivityType activityType)
        {
            switch (activityType)
            {
                case SelectionActivityType.GetText:
                case SelectionActivityType.SelectItem:
                case SelectionActivityType.ExtractData:
                case SelectionActivityType.Check:
                case SelectionActivityType.TakeScreenshot:
                    // Activities that read or set a value are not searched for by image; all other
                    // activities are.
                    return false;

                default:
                    return true;
            }
        }

        public static bool IsTextSupported(SelectionActivityType activityType, TargetType targetType)
        {
            if (targetType == TargetType.ImageBased)
            {
                // An image-based target is never searched for by text, whatever the activity.
                return false;
            }

            switch (activityType)
            {
                case SelectionActivityType.TypeInto:
                case SelectionActivityType.SelectItem:
                case SelectionActivityType.ExtractData:
                case SelectionActivityType.Check:
                case SelectionActivityType.GetText:
                    return false;

                default:
                    return true;
            }
        }
    }
}
