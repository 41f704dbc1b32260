/*
 * Extracts selector expressions from design-time activity models so analyzer rules can inspect
 * them, pairing each with a readable display path joined by " > ". GetSelectors picks a strategy
 * by the activity's assembly. Core activities give their Selector argument and the Selector under
 * Target. Activities of this assembly are scanned property by property through GetModernSelectors,
 * which hands target properties to GetTargetSelectors. That method reads the target's search-step
 * flags to decide which partial and fuzzy selectors to emit, for the target itself and for its
 * anchors. Initialize separately stores two host services in static properties, each guarded by a
 * feature check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Studio.Analyzer.Models;
using System.Runtime.CompilerServices;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Properties;
using UiPath.Core.Activities.Properties;
using UiPath.Core.Activities.Rules;

namespace UiPath.UIAutomationNext.Activities.Rules
{
    internal static class RulesHelper
    {
        /// <summary>
        /// Compared by IsInAssembly against the assembly name an activity model reports.
        /// </summary>
        internal static readonly string AssemblyUIAx = typeof(NClick).Assembly.GetName().Name;
        /// <summary>
        /// These assembly-qualified names are matched by exact string equality against
        /// IPropertyModel.Type, which is how property kinds are recognised throughout this class.
        /// </summary>
        internal static readonly string TargetAppType = typeof(TargetApp).AssemblyQualifiedName;
        internal static readonly string TargetAnchorableType = typeof(TargetAnchorable).AssemblyQualifiedName;
        internal static readonly string TargetSearchStepsType = typeof(TargetSearchSteps).AssemblyQualifiedName;
        internal static readonly string AnchorPresentationInfoType = typeof(AnchorPresentationInfo).AssemblyQualifiedName;

        /// <summary>
        /// Set only by Initialize when the host has the matching feature, and null otherwise. It is
        /// typed as object, so callers must cast it.
        /// </summary>
        public static object ExpressionService { get; private set; }

        public static object ProjectSettingsService { get; private set; }

        /// <summary>
        /// Each service is assigned only when the host reports its feature. A null API leaves both
        /// properties as they were, because the null-conditional call yields null and null == true
        /// is false.
        /// </summary>
        internal static void Initialize(IWorkflowDesignApi workflowDesignApi)
        {
            if (workflowDesignApi?.HasFeature("ExpressionServiceV1") == true)
            {
                InitExpressionService(workflowDesignApi);
            }

            if (workflowDesignApi?.HasFeature("WorkflowAnalyzerV13") == true)
            {
                InitProjectSettingsService(workflowDesignApi);
            }
        }

        public static bool IsInAssembly(IActivityModel activityModel)
        {
            return activityModel.GetAssemblyName() == AssemblyUIAx;
        }

        /// <summary>
        /// Activities from this assembly are scanned property by property; activities from the core
        /// assembly expose at most two selectors, the Selector argument and the one under Target.
        /// Any other activity yields nothing. The core activities may share this assembly, so they
        /// are told apart first.
        /// </summary>
        public static IEnumerable<RuleSelector> GetSelectors(IActivityModel activityModel)
        {
            if (!UiPath.Core.Activities.Rules.RulesHelper.IsInAssembly(activityModel) && IsInAssembly(activityModel))
            {
                foreach (var prop in activityModel.Properties)
                {
                    foreach (var selector in GetModernSelectors(prop))
                    {
                        yield return selector;
                    }
                }
            }
            else if (UiPath.Core.Activities.Rules.RulesHelper.IsInAssembly(activityModel))
            {
                // Core activities report this selector under the Selector resource name as display
                // path, through the one-argument GetRuleSelector.
                var selectorArg = activityModel.GetArgument(UiPath_Core_Activities.Selector);
                if (selectorArg != null)
                {
                    yield return GetRuleSelector(selectorArg.DefinedExpression);
                }

                // Because of the null-conditional chain, an activity without a Target property
                // yields only the first selector, or none.
                var targetSelectorArg = activityModel.GetProperty(UiPath_Core_Activities.Target)?.GetArgument(UiPath_Core_Activities.Selector);
                if (targetSelectorArg != null)
                {
                    yield return GetRuleSelector(targetSelectorArg.DefinedExpression);
                }
            }
        }

        /// <summary>
        /// There are three cases. A target-app property gives exactly one selector under the
        /// target-application path, with a null value if its selector argument is missing. A
        /// target-anchorable property is expanded in full. Any other property is searched one level
        /// deep for anchorable children, whose paths are prefixed with this property's display
        /// name.
        /// </summary>
        public static IEnumerable<RuleSelector> GetModernSelectors(IPropertyModel property)
        {
            if (property.Type == TargetAppType)
            {
                yield return GetRuleSelector(
                    UiPath_UIAutomationNext.PropertyTargetApplication,
                    GetTargetSelector(property, UiPath_UIAutomationNext.PropertySelector));
            }
            else if (property.Type == TargetAnchorableType)
            {
                foreach (var selector in GetTargetSelectors(property))
                {
                    yield return selector;
                }
            }
            else
            {
                foreach (var nestedProperty in property.Properties.Where(p => p.Type == TargetAnchorableType))
                {
                    foreach (var selector in GetTargetSelectors(nestedProperty, property.DisplayName))
                    {
                        yield return selector;
                    }
                }
            }
        }

        /// <summary>
        /// Finds an argument by display name; returns null for a null target or when no argument
        /// matches.
        /// </summary>
        public static IArgumentModel GetTargetSelector(IPropertyModel target, string selectorDisplayName)
        {
            if (target == null)
            {
                return null;
            }

            return target.Arguments.FirstOrDefault(a => a.DisplayName == selectorDisplayName);
        }

        /// <summary>
        /// Parses the defined expression of the first nested TargetSearchSteps property as the
        /// enum. A missing property, a null expression or text that doesn't parse all fall back to
        /// Exact, so no partial or fuzzy selectors are added.
        /// </summary>
        private static TargetSearchSteps GetTargetSteps(IPropertyModel target)
        {
            if (!Enum.TryParse(target.Properties.FirstOrDefault(p => p.Type == TargetSearchStepsType)?.DefinedExpression, out TargetSearchSteps steps))
            {
                return TargetSearchSteps.Exact;
            }

            return steps;
        }

        public static IEnumerable<RuleSelector> GetTargetSelectors(IPropertyModel target, string parentPath = null)
        {
            if (target == null)
            {
                yield break;
            }

            var displayPath = target.DisplayName;
            if (parentPath != null)
            {
                displayPath = CombinePropertyPath(parentPath, displayPath);
            }

            // The scope selector is always emitted; partial and fuzzy selectors are emitted only
            // when their flags are set. For example, with steps Partial and two anchors present,
            // the order is scope, partial, Anchor1 partial, Anchor2 partial.
            var steps = GetTargetSteps(target);
            yield return GetRuleSelector(displayPath, GetTargetSelector(target, UiPath_UIAutomationNext.PropertyScopeSelector));

            if (steps.HasFlag(TargetSearchSteps.Partial))
            {
                yield return GetRuleSelector(displayPath, GetTargetSelector(target, UiPath_UIAutomationNext.PropertyPartialSelector));
            }

            if (steps.HasFlag(TargetSearchSteps.Fuzzy))
            {
                yield return GetRuleSelector(displayPath, GetTargetSelector(target, UiPath_UIAutomationNext.PropertyFuzzyPartialSelector));
            }

            var anchorPropertyNames = new[] { UiPath_UIAutomationNext.PropertyAnchor1, UiPath_UIAutomationNext.PropertyAnchor2, UiPath_UIAutomationNext.PropertyAnchor3, UiPath_UIAutomationNext.PropertyAnchor4 };
            // Anchors are visited in order, and the first missing one ends the whole sequence, so
            // a gap at Anchor2 also hides Anchor3 and Anchor4.
            foreach (var anchor in anchorPropertyNames)
            {
                var property = target.GetProperty(anchor);
                if (property == null)
                {
                    yield break;
                }

                // Flags are re-read from the target, not the anchor, so every anchor follows the
                // target's search steps. No scope selector is emitted for an anchor.
                steps = GetTargetSteps(target);
                // The anchor path uses the resource name from the list, not the anchor property's
                // display name.
                var anchorPath = CombinePropertyPath(displayPath, anchor);

                if (steps.HasFlag(TargetSearchSteps.Partial))
                {
                    yield return GetRuleSelector(anchorPath, GetTargetSelector(property, UiPath_UIAutomationNext.PropertyPartialSelector));
                }

                if (steps.HasFlag(TargetSearchSteps.Fuzzy))
                {
                    yield return GetRuleSelector(anchorPath, GetTargetSelector(property, UiPath_UIAutomationNext.PropertyFuzzyPartialSelector));
                }
            }
        }

        private static RuleSelector GetRuleSelector(string value)
        {
            return GetRuleSelector(UiPath_Core_Activities.Selector, value);
        }

        /// <summary>
        /// A null argument still produces a selector: its path ends with the separator and its
        /// value is null.
        /// </summary>
        private static RuleSelector GetRuleSelector(string parentPath, IArgumentModel arg)
        {
            return GetRuleSelector(CombinePropertyPath(parentPath, arg?.DisplayName), arg?.DefinedExpression);
        }

        private static RuleSelector GetRuleSelector(string displayPath, string value)
        {
            return new RuleSelector(displayPath, value);
        }

        /// <summary>
        /// string.Concat treats null as empty, so null parts never throw.
        /// </summary>
        private static string CombinePropertyPath(string path1, string path2)
        {
            return string.Concat(path1, " > ", path2);
        }

        /// <summary>
        /// NoInlining keeps the access to the host member inside its own method, so that access is
        /// compiled only when this method runs. Initialize calls it only after the feature check
        /// passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InitExpressionService(IWorkflowDesignApi workflowDesignApi)
        {
            ExpressionService = workflowDesignApi?.ExpressionService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InitProjectSettingsService(IWorkflowDesignApi workflowDesignApi)
        {
            ProjectSettingsService = workflowDesignApi?.Settings;
        }
    }

    /// <summary>
    /// Value is the raw defined expression and may be null; consumers parse it themselves.
    /// </summary>
    internal class RuleSelector
    {
        public RuleSelector(string displayPath, string value)
        {
            DisplayPath = displayPath;
            Value = value;
        }

        public string DisplayPath { get; set; }
        public string Value { get; set; }
    }
}
