/*
 * Describes one extracted anchor, held either as text or as a UI node element, with its anchor
 * type and main and strong flags.
 */
namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Internal structure for used when we extract anchors
/// </summary>
internal class AutoAnchorDescriptor
{
    public AutoAnchorDescriptor()
    {
    }

    public AutoAnchorDescriptor(
        string textAnchor,
        AutoAnchorType anchorType,
        bool isMainAnchor,
        bool isStrongAnchor)
    {
        TextAnchor = textAnchor;
        Type = anchorType;
        IsMainAnchor = isMainAnchor;
        IsStrongAnchor = isStrongAnchor;
    }

    public AutoAnchorDescriptor(IRawUiNodeElement anchor, AutoAnchorType anchorType, bool isMainAnchor = false)
    {
        NodeAnchor = anchor;
        Type = anchorType;
        IsMainAnchor = isMainAnchor;
        // A node anchor is always strong; only the text constructor lets the caller choose, and
        // the empty constructor leaves it false.
        IsStrongAnchor = true;
    }

    public string TextAnchor { get; private set; }

    public IRawUiNodeElement NodeAnchor { get; private set; }

    public AutoAnchorType Type { get; private set; }

    public bool IsMainAnchor { get; set; }

    public bool IsStrongAnchor { get; }

    /// <summary>
    /// The node's text wins; with no node, or a node whose text is null, the text anchor is used.
    /// </summary>
    public string ContentText => NodeAnchor?.Text ?? TextAnchor;
}
