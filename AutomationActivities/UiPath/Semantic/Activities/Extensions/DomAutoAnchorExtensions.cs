/*
 * Turns a DOM auto anchor into an AutoAnchorDescriptor and judges whether it is strong. The
 * conversion prefers the anchor's web element mapped to its DOM node, then the anchor text with
 * strength from HasStrongAnchor, then an empty descriptor.
 */
using System.Collections.Generic;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Extensions;

internal static class DomAutoAnchorExtensions
{
    /// <summary>
    /// An anchor with an element is strong whatever its type; title, name, framework and pattern
    /// anchors are strong too, aria labels only on buttons and links, and every other type is weak.
    /// </summary>
    public static bool HasStrongAnchor(this DOMAutoAnchor anchor, UIElementType elementType)
    {
        if (anchor.Anchor != null)
        {
            return true;
        }
        
        if (anchor.AnchorType is DOMAutoAnchorType.Title or DOMAutoAnchorType.Name or DOMAutoAnchorType.Framework or DOMAutoAnchorType.Pattern)
        {
            return true;
        }
        
        if (anchor.AnchorType == DOMAutoAnchorType.AriaLabel)
        {
            return elementType is UIElementType.Button or UIElementType.Link;
        }
        
        return false;
    }

    public static AutoAnchorDescriptor ToAutoAnchorDescriptor(this DOMAutoAnchor domAutoAnchor, UIElementType elementType, Dictionary<WebElementData, DOMRawUiNodeElement> webElementToDomElementMapping, bool isMainAnchor)
    {
        // An element anchor absent from the mapping falls through to the text branch rather than
        // failing.
        if (domAutoAnchor.Anchor is { } anchorWebElement && webElementToDomElementMapping.TryGetValue(anchorWebElement, out var anchorDomElement))
        {
            return new AutoAnchorDescriptor(anchorDomElement, AutoAnchorType.DOM, isMainAnchor);
        }

        if (!domAutoAnchor.Text.IsNullOrWhiteSpace())
        {
            return new AutoAnchorDescriptor(
                textAnchor: domAutoAnchor.Text!,
                anchorType: AutoAnchorType.DOM,
                isMainAnchor: isMainAnchor,
                isStrongAnchor: domAutoAnchor.HasStrongAnchor(elementType)
            );
        }

        return new AutoAnchorDescriptor();  // empty anchor with out descriptor
    }
}
