/*
 * Base detected element holding text, type, screen area and type source. It is also exposed
 * through the auto-anchor contract, which reads Area as Region and sees a converted element type.
 */
using System.Drawing;
using UiPath.Shared.Anchor2.AutoAnchor.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class RawElement : IRawElement, IAutoAnchorTextElement
{
    public string? Text { get; set; }

    public UIElementType ElementType { get; set; }

    public Rectangle Area { get; set; }

    public ElementTypeSource ElementTypeSource { get; set; }

    Rectangle IAutoAnchorElement.Region
        => Area;

    AutoAnchorElementType IAutoAnchorElement.ElementType
        => ElementType.ToAutoAnchorElementType();

    /// <summary>
    /// Text elements print their text first and omit the type; other elements lead with the type.
    /// </summary>
    public override string ToString()
    {
        if (ElementType == UIElementType.Text)
        {
            return $"Text: {Text}, Area: {Area}";
        }

        return $"Type: {ElementType}, Area: {Area}, Text: {Text}";
    }
}
