/*
 * Finds, for each input or dropdown in a DOM cache that has no click point yet, the button that
 * opens it, and stores that button's offset from the input's center. FillClickPoints widens a
 * search scope from the input up through its ancestors, looks there for a button that
 * IsButtonAssociatedToDropdown accepts, and has a looser fallback for elements whose type came
 * from the DOM. A match on a plain Input also changes its type to DropDown. The cache elements are
 * changed in place, and elements that already have ClickPointInfo are left as they are.
 */
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services
{
    internal class DOMClickPointInfoService : IDOMClickPointInfoService
    {
        private readonly ITaggedLogger _logger;

        public DOMClickPointInfoService(ITaggedLoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Create<DOMClickPointInfoService>();
        }

        public void FillClickPoints(DOMCache cache)
        {
            cache.Elements.Where(e => (e.ElementType == UIElementType.Input || e.ElementType == UIElementType.DropDown) && e.ClickPointInfo == null).ForEach(input =>
            {
                var containerElement = input;
                // Climbs while the parent holds no input element other than this one, so the scope
                // stops just below an ancestor shared with a neighbouring input; once TryGetParent
                // fails, the loop ends.
                while (cache.TryGetParent(containerElement, out var parent)
                       && !cache.GetChildren(parent, e => e != input && e.IsInputElement()).Any())
                {
                    containerElement = parent;
                }

                // If the input's own parent already holds another input, the scope still moves up
                // one level, because buttons are searched among the container's children and the
                // input's siblings would otherwise be missed.
                if (containerElement == input && cache.TryGetParent(containerElement, out var tempParent))
                    containerElement = tempParent;

                var innerButton = cache.GetChildren(containerElement,
                    e => e.IsInputComponentElement()
                         && IsButtonAssociatedToDropdown(e, input))
                    .SingleOrDefaultSafe();

                // Finding a button makes a plain Input a DropDown.
                if (innerButton != null && input.ElementType == UIElementType.Input)
                {
                    input.ElementType = UIElementType.DropDown;
                    _logger.Debug?.Write($"Input with ElementExtractionId={input.ElementExtractionId} promoted to DropDown");
                }

                // This fallback runs only when the type came from the DOM. It drops the
                // input-component filter and the single-match search, and takes the largest
                // matching child by area.
                if (innerButton == null && input.ElementTypeSource.IsDOMBased())
                {
                    innerButton = cache
                        .GetChildren(containerElement, e => IsButtonAssociatedToDropdown(e, input))
                        .OrderByDescending(e => e.AbsoluteRegion.Area())
                        .FirstOrDefault();

                    if (innerButton != null)
                    {
                        _logger.Debug?.Write($"InnerButton ElementExtractionId={innerButton.ElementExtractionId} FOUND for input with ElementExtractionId={input.ElementExtractionId} ");
                    }
                }

                // Without a button, ClickPointInfo stays null; this return only ends this
                // element's lambda.
                if (innerButton == null)
                    return;

                var inputCenter = input.AbsoluteRegion.Center();
                var arrowCenter = innerButton.AbsoluteRegion.Center();
                // The offset is the arrow center minus the input center: an input center (100, 20)
                // and a button center (180, 22) give ArrowOffsetX 80 and ArrowOffsetY 2.
                input.ClickPointInfo = new ClickPointInfo
                {
                    ArrowOffsetX = arrowCenter.X - inputCenter.X,
                    ArrowOffsetY = arrowCenter.Y - inputCenter.Y,
                };
            });
        }

        private static bool IsButtonAssociatedToDropdown(WebElementData button, WebElementData dropdown)
        {
            if (!button.IsInputComponentElement() && !IsButton(button))
            {
                return false;
            }

            // To limit false positive, we consider width > 2 * button_width
            if (dropdown.AbsoluteRegion.Width <= button.AbsoluteRegion.Width * 2 ||
                dropdown.AbsoluteRegion.Right - 10 > button.AbsoluteRegion.Right)
            {
                // This also rejects a button whose right edge lies more than 10 px left of the
                // dropdown's right edge: with the dropdown's right edge at 300, a button ending at
                // 295 passes and one ending at 285 fails.
                return false;
            }

            var relationData = dropdown.AbsoluteRegion.GetElementRelationData(button.AbsoluteRegion);

            if (!relationData.HorizontallyAligned)
            {
                return false;
            }

            // A button inside the dropdown's region is accepted at once, but only if the two are
            // horizontally aligned.
            if (relationData.OverlapType == RelationOverlapType.Included)
            {
                return true;
            }

            // Otherwise only a role-based combobox passes, and only when its main auto-anchor text
            // equals the button's; a null text on the dropdown gives false.
            return dropdown.IsComboboxByRole() && (dropdown.MainAutoAnchor?.Text?.Equals(button.MainAutoAnchor?.Text) ?? false);
        }

        /// <summary>
        /// Accepts Button elements, and also A or Span elements that are visible, have a size, and
        /// whose class is "lookupButton" in any letter case.
        /// </summary>
        private static bool IsButton(WebElementData candidate)
        {
            if (candidate.ElementType == UIElementType.Button)
            {
                return true;
            }

            if (candidate.ElementType != UIElementType.A &&
            candidate.ElementType != UIElementType.Span)
            {
                return false;
            }

            return candidate is { IsEmptySize: false, IsHidden: false } &&
                   string.IsNullOrWhiteSpace(candidate.Class) == false &&
                   candidate.Class.Equals("lookupButton", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
