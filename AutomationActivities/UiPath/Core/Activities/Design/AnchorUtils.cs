/*
 * Writes a design-time rectangle into the enclosing anchor-aware scope, choosing the anchor or
 * target property by which handler the given activity is, and builds that rectangle as a text
 * expression argument.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using System.Drawing;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    public static class AnchorUtils
    {
        public static void UpdateAnchorScope(ModelItem modelItem, Rectangle? rectangle)
        {
            var activity = modelItem?.GetCurrentValue() as Activity;

            // The scope is the model item's grandparent; if it is not an AnchorContextAware,
            // nothing is written.
            var scope = modelItem?.Parent?.Parent;
            if (scope?.GetCurrentValue() is not AnchorContextAware item)
                return;

            var rect = GetRectangleArgument(rectangle);
            // A null rectangle sets the matched property to null, and an activity that is neither
            // handler changes nothing.
            if (item.AnchorProvider.Handler == activity)
                scope.Properties[nameof(AnchorContextAware.DesignAnchor)].SetValue(rect);
            else if (item.TargetProvider.Handler == activity)
                scope.Properties[nameof(AnchorContextAware.DesignTarget)].SetValue(rect);
        }

        public static InArgument<Rectangle> GetRectangleArgument(Rectangle? rectangle)
        {
            if (rectangle == null)
                return null;

            var rect = rectangle.Value;
            return GetRectangleArgument(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        /// <summary>
        /// Builds expression text from each value's string form, so a rectangle at 10,20 of size
        /// 100x40 gives Rectangle.FromLTRB(10, 20, 110, 60).
        /// </summary>
        public static InArgument<Rectangle> GetRectangleArgument<T>(T left, T top, T right, T bottom) =>
            ArgumentFactoryHelper.CreateValueArgument<Rectangle>($"Rectangle.FromLTRB({left}, {top}, {right}, {bottom})");
    }
}
