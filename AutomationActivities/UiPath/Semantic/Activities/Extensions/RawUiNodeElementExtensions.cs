/*
 * Helpers over IRawUiNodeElement: type tests, a readable key built from group labels or anchor
 * texts, the anchor elements themselves, and the group parent. GetKey and GetAnchors both read the
 * Anchors list but keep different anchors from it.
 */
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class RawUiNodeElementExtensions
    {
        public static bool IsInput(this IRawUiNodeElement element)
            => element.ElementType.IsInputElement();

        public static bool IsText(this IRawUiNodeElement element)
            => element.ElementType == UiPath.UIAutomationNext.Enums.UIElementType.Text;

        public static bool IsContainer(this IRawUiNodeElement element)
                    => element.ElementType == UiPath.UIAutomationNext.Enums.UIElementType.Container;

        /// <summary>
        /// A group label wins outright: Label.Text is used, else TextLabel, and anchors are
        /// ignored. Otherwise the primary anchor's ContentText is the key. With more than one
        /// anchor, the texts of the other node anchors that differ from it are joined by ", " and
        /// appended in parentheses. Example: primary "Name" with others "First" and "Last" gives
        /// "Name (First, Last)". With no primary text the result starts with " (", since null
        /// concatenates as empty.
        /// </summary>
        public static string? GetKey(this IRawUiNodeElement element)
        {
            string? key = null;

            if (element.GroupInfo is not null)
            {
                return element.GroupInfo.Label?.Text ?? element.GroupInfo.TextLabel;
            }

            key = element.Anchor?.ContentText;

            if (element.Anchors.Count > 1)
            {
                var additionalAnchors = element.Anchors
                                                .Where(a => a.NodeAnchor is not null
                                                            && a.ContentText != key)
                                                .Select(a => a.ContentText)
                                                .ToArray();

                if (additionalAnchors.Any())
                {
                    var aggregateAdditionalAnchorsText = additionalAnchors.Aggregate((t1, t2) => ($"{t1}, {t2}")).Trim();

                    if (!aggregateAdditionalAnchorsText.IsNullOrEmpty())
                    {
                        key += $" ({aggregateAdditionalAnchorsText})";
                    }
                }
            }

            return key;
        }

        /// <summary>
        /// A null Anchors list yields an empty array, and anchors without a node are dropped.
        /// </summary>
        public static IRawUiNodeElement[] GetAnchors(this IRawUiNodeElement element)
        {
            return element.Anchors?.Where(a => a.NodeAnchor is not null).Select(a => a.NodeAnchor).ToArray()
                        ?? [];
        }

        public static bool TryGetGroupParent(this IRawUiNodeElement element, out IRawUiNodeElement? parent)
        {
            parent = element.GroupInfo?.Parent;

            return parent is not null;
        }
    }
}
