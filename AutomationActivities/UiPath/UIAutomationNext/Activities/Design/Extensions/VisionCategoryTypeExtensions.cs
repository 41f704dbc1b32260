/*
 * Converts a computer-vision category into the UI element type used for a detected region, through
 * a single switch with no fallback value.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    using System;
    using UiPath.UIAutomationNext.Enums;
    using UiPath.UIAutomationNext.Models.CV;

    internal static class VisionCategoryTypeExtensions
    {
        /// <summary>
        /// Gets the <see cref="UIElementType"/> based on  <see cref="VisionCategoryType" />.
        /// </summary>
        /// <param name="cvType">The CV type.</param>
        internal static UIElementType ToUIElementType(this VisionCategoryType cvType)
        {
            switch (cvType)
            {
                // Blurred text becomes SecureText rather than Text.
                case VisionCategoryType.BlurText:
                    return UIElementType.SecureText;
                // Checkbox, Icon, InputBox and OCR all collapse to Text, so the result alone
                // cannot tell these four categories apart.
                case VisionCategoryType.Checkbox:
                case VisionCategoryType.Icon:
                case VisionCategoryType.InputBox:
                case VisionCategoryType.OCR:
                    return UIElementType.Text;
                case VisionCategoryType.RadioButton:
                    return UIElementType.RadioButton;
                case VisionCategoryType.Button:
                    return UIElementType.Button;
                // A Label yields the generic Element type, not Text.
                case VisionCategoryType.Label:
                    return UIElementType.Element;
                case VisionCategoryType.Table:
                    return UIElementType.Table;
                case VisionCategoryType.Image:
                    return UIElementType.Image;
                case VisionCategoryType.Shadow:
                    return UIElementType.Shadow;
                // Any category not listed above throws NotImplementedException, so callers may
                // pass only the mapped values.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
