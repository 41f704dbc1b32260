/*
 * Extension helpers over DOMRawUiNodeElement: type tests on ElementType, a center-point bounds
 * check, conversion to the DOMElement model, and a check that every positive ParentId names an Id
 * present in the same array. The conversion and the parent-id checks are independent of each
 * other, and none of them holds state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DOMRawUiNodeElementExtensions
    {
        public static bool IsInput(this DOMRawUiNodeElement element)
            => element.ElementType.IsInputElement();

        /// <summary>
        /// Whether the element shows within the bounds: its center lies inside them.
        /// </summary>
        public static bool InBounds(this DOMRawUiNodeElement element, Rectangle bounds)
            => bounds.Contains(element.Area.Left + element.Area.Width / 2, element.Area.Top + element.Area.Height / 2);

        /// <summary>
        /// A null element is allowed here, unlike in IsInput and IsContainer. The null-conditional
        /// yields a null type, which never equals Text, so the result is false.
        /// </summary>
        public static bool IsText(this DOMRawUiNodeElement element)
            => element?.ElementType == UiPath.UIAutomationNext.Enums.UIElementType.Text;

        public static bool IsContainer(this DOMRawUiNodeElement element)
                    => element.ElementType == UiPath.UIAutomationNext.Enums.UIElementType.Container;

        /// <summary>
        /// Fields are copied one to one. When appLocation is given, Area is moved with
        /// OffsetWith(appLocation.Minus()); otherwise it is kept as is. The anchor is converted by
        /// recursing with isAnchor set to true, so only one level is kept and an anchor's own
        /// anchor comes out null.
        /// </summary>
        public static DOMElement ToDOMElement(this DOMRawUiNodeElement e, Point? appLocation = null, bool isAnchor = false)
        {
            return new()
            {
                Node = e.Node,
                Id = e.Id,
                ParentId = e.ParentId,
                DOMId = e.DOMId,
                Text = e.Text,
                Value = e.Value,
                ElementType = e.ElementType,
                ElementTypeSource = e.ElementTypeSource,
                ButtonType = e.ButtonInfo?.Type.ToString(),
                Area = appLocation is not null ? e.Area.OffsetWith(appLocation.Value.Minus()) : e.Area,
                Attributes = e.Attributes,
                Anchor = !isAnchor && e.Anchor?.NodeAnchor is DOMRawUiNodeElement dom ? ToDOMElement(dom, appLocation, true) : null,
                TextAnchor = e.Anchor?.TextAnchor,
                IsTextNode = e.IsTextNode
            };
        }

        public static bool HasInvalidParentIds(this DOMRawUiNodeElement[] elements)
        {
            return elements.GetInvalidParentIds().Any();
        }

        /// <summary>
        /// Parent ids of zero or below count as no parent and are skipped. Example: Ids {1, 2} with
        /// ParentIds {0, 1, 5} yield 5. A missing id is yielded once for each child that uses it. A
        /// null array yields nothing, so HasInvalidParentIds returns false for it.
        /// </summary>
        public static IEnumerable<int> GetInvalidParentIds(this DOMRawUiNodeElement[] elements)
        {
            var ids = elements?.Select(e => e.Id).ToSet();

            return ids is not null
                    ? elements.Select(e => e.ParentId).Where(e => e > 0 && !ids!.Contains(e))
                    : [];
        }
    }
}
