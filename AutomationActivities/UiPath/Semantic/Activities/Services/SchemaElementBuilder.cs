/*
 * Turns a raw UI node element into a schema element. The shorter overloads fill in the element's
 * own key and an empty offset, then all of them run through the four-argument one. Value, bounds,
 * key bounds and date format are taken either from the element itself or, for elements that
 * reference a group, from that group's parent, label or date-time format.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class SchemaElementBuilder
    {
        public static SchemaElement From(IRawUiNodeElement e)
        {
            return From(e, e.GetKey(), Point.Empty);
        }

        public static SchemaElement From(IRawUiNodeElement e, string key)
        {
            return From(e, key, Point.Empty);
        }

        public static SchemaElement From(IRawUiNodeElement e, Point areaOffset)
        {
            return From(e, e.GetKey(), areaOffset);
        }

        /// <summary>
        /// The same offset shifts both the value bounds and the key bounds, so they stay aligned
        /// with each other.
        /// </summary>
        public static SchemaElement From(IRawUiNodeElement e, string key, Point areaOffset)
        {
            return new SchemaElement(key)
            {
                Value = e.Value,
                Bounds = GetElementBounds(e).OffsetWith(areaOffset),
                RawElement = e,
                RawLabel = e.Anchor?.NodeAnchor,
                ReadingOrder = e.ReadingOrder,
                KeyBounds = GetKeyBounds(e).OffsetWith(areaOffset),
                DateFormat = GetSchemaElementDateFormat(e)
            };
        }

        private static Rectangle GetElementBounds(IRawUiNodeElement e)
        {
            // Only an element that both has group info and is a group reference uses the group's
            // parent area. If that parent is missing, the result is an empty rectangle rather than
            // the element's own area.
            if (e.GroupInfo == null || !e.IsGroupRefElement)
            {
                return e.Area;
            }

            return e.GroupInfo.Parent?.Area ?? Rectangle.Empty;
        }
        private static Rectangle GetKeyBounds(IRawUiNodeElement e)
        {
            if (e.GroupInfo == null || !e.IsGroupRefElement)
            {
                return e.Anchor?.NodeAnchor?.Area ?? Rectangle.Empty;
            }

            return e.GroupInfo.Label?.Area ?? Rectangle.Empty;
        }

        private static string GetSchemaElementDateFormat(IRawUiNodeElement element)
        {
            // A date-time group's format takes precedence over any format on the element's own
            // date-time info.
            if (element.GroupInfo is IDateTimeGroupInfo group)
            {
                return group.GetFormat();
            }

            return element.DateTimeInfo?.FormatInfo?.Format;
        }
    }
}
