/*
 * Builds multi-line, localized log text about a target search, both before and after it runs. The
 * request overload names the target and each anchor with the search methods each may use. The
 * result overload handles two cases. When nothing was found, it lists the configured full
 * selector, fuzzy selector, native text or image accuracy of the target and its anchors. Otherwise
 * it names the step that matched and the anchors that were found. Both public methods trim the
 * trailing newline left by the last AppendLine.
 */
using System;
using System.Linq;
using System.Text;
using UiPath.Shared.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using NodeType = UiPath.UIAutomationNext.Enums.UIElementType;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class LogUtilsExtension
    {
        public static string GetLogMessage(this ITargetFindRequest request, string activityDisplayName)
        {
            StringBuilder message = new StringBuilder();
            message.AppendLine(activityDisplayName);
            // A null request, a null target and a non-anchorable target all end after the display
            // name with the "target not set" text.
            if (request?.Target is not ITargetAnchorable anchorable)
            {
                message.Append(UiPath_UIAutomationNext.TargetIsNotSetLogMessage);
                return message.ToString();
            }
            message.AppendLine($"{UiPath_UIAutomationNext.SearchingForTargetLogMessage}{GetTargetName(anchorable)} {GetElementMessage(anchorable)}");

            if (anchorable.HasAnchors())
            {
                var index = 0;
                // Anchors are numbered from 1 by pre-increment; the number is only a fallback
                // name.
                foreach (var anchor in anchorable.GetAnchors())
                {
                    message.AppendLine($"{UiPath_UIAutomationNext.SearchingForAnchorLogMessage}{GetAnchorName(anchor, ++index)} {GetElementMessage(anchor)}");
                }
            }
            return message.ToString().TrimEnd();
        }

        public static string GetLogMessage(this ISearchResult result, ITargetAnchorable target)
        {
            StringBuilder message = new StringBuilder();

            // Treated as not found when the result, its Target or the inner target is null.
            if (result?.Target?.Target is null)
            {
                message.AppendLine(UiPath_UIAutomationNext.TargetCouldNotBeFoundLogMessamge);               
                if (target is not null)
                {
                    message.AppendLine(GetElementMethodsDetails(target));
                    foreach (var anchor in target.GetAnchors())
                    {
                        message.AppendLine(GetElementMethodsDetails(anchor));
                    }
                }                
            }
            else
            {
                // The step is printed as its lowercased enum name, for example Fuzzy as "fuzzy".
                message.Append(string.Format(UiPath_UIAutomationNext.TargetFoundLogMessage, result.Target.SearchStep.ToString().ToLowerInvariant()));
                message.AppendLine(GetAnchorMessage(result));
            }
            return message.ToString().TrimEnd();
        }

        private static string GetAnchorMessage(ISearchResult result)
        {
            // Only anchors whose search produced a target count. The query is deferred, so Any and
            // the loop below each enumerate it.
            var anchors = result.Anchors?.Where(a => a.Target is not null);
            if (anchors is null || !anchors.Any())
            {
                var target = result.Target?.Target;
                // If no anchor was found, a target that had anchors configured gets a "found
                // without anchors" note; a target without anchors gets nothing.
                if (target is ITargetAnchorable targetAnchorable && targetAnchorable.HasAnchors())
                {
                    return UiPath_UIAutomationNext.TargetWasFoundWithoutAnchorsLogMessage;
                }
                return string.Empty;
            }
            var message = new StringBuilder();
            if(result.Target?.Target is not null)
            {
                message.AppendLine(UiPath_UIAutomationNext.AnchoredLogMessage);
            }

            var index = 0;
            // Numbering covers only the found anchors, so it can differ from the anchors'
            // configured order.
            foreach (var anchorTargetResult in anchors)
            {
                string anchorName = GetAnchorName(anchorTargetResult.Target, ++index);
                message.AppendLine(string.Format(UiPath_UIAutomationNext.AnchorFoundLogMessage, anchorName, anchorTargetResult.SearchStep.ToString().ToLowerInvariant()));
            }
            return message.ToString();
        }

        private static string GetElementMessage(ITarget target)
        {
            // An empty string means no usable method, so the localized "None" text is shown
            // instead.
            string targetValidSearchSteps = target.GetValidSearchSteps();
            if (targetValidSearchSteps != string.Empty)
            {
                return string.Format(UiPath_UIAutomationNext.FollowingMethodsLogMessage, targetValidSearchSteps);
            }
            return string.Format(UiPath_UIAutomationNext.FollowingMethodsLogMessage, UiPath_UIAutomationNext.None);
        }

        private static string GetAnchorName(ITarget target, int index)
        {
            // Name falls back from Text to FriendlyName to the index. Example: both blank, index
            // 2, a known element type gives "'2' [Role: <type display name>]".
            string name = target.Text;
            if(string.IsNullOrWhiteSpace(name))
            {
                name = target.FriendlyName;
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                name = index.ToString();
            }
            string type = string.Empty;
            if (target.ElementType != NodeType.Unknown)
            {
                type = $" [{UiPath_UIAutomationNext.Role}: {target.ElementType.GetDisplayName()}]";
            }
            return "'" + name + "'" + type;
        }

        private static string GetTargetName(ITarget target)
        {
            // Unlike anchor names there is no fallback here; a null FriendlyName gives "''".
            var name = target.FriendlyName;
            string type = string.Empty;
            if (target.ElementType != NodeType.Unknown)
            {
                type = $" [{UiPath_UIAutomationNext.Role}: {target.ElementType.GetDisplayName()}]";
            }
            return "'" + name + "'" + type;
        }

        private static string GetElementMethodsDetails(ITarget target)
        {
            StringBuilder message = new StringBuilder();
            message.Append(target.GetDebugName());
            // Full, Fuzzy and Native are tested as flags, so several can be appended. Image is
            // tested by equality, so accuracy is shown only when Image is the sole step.
            if (target.SearchSteps.HasFlag(TargetSearchSteps.Full))
            {
                message.Append($" [{UiPath_UIAutomationNext.FullSelector}: '{target.FullSelector}']");
            }
            if (target.SearchSteps.HasFlag(TargetSearchSteps.Fuzzy))
            {
                message.Append($" [{UiPath_UIAutomationNext.FuzzySelector}: '{target.FuzzySelector}']");
            }
            if (target.SearchSteps.HasFlag(TargetSearchSteps.Native))
            {
                message.Append($" [{UiPath_UIAutomationNext.PropertyNativeText}: '{target.NativeText}']");
            }
            if (target.SearchSteps == TargetSearchSteps.Image)
            {
                message.Append($" [{UiPath_UIAutomationNext.PropertyImage}: '{UiPath_UIAutomationNext.TargetWindowImageAccuracy}: {target.Accuracy}']");
            }

            return message.ToString();
        }


    }
}
