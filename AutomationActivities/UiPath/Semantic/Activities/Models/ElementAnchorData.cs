/*
 * Stores the rectangle of a target, the rectangle of its anchor, and the anchor's text.
 */
using System.Drawing;

namespace UiPath.Semantic.Activities.Models
{
    internal class ElementAnchorData
    {
        public Rectangle TargetArea { get; init; }
        public Rectangle AnchorArea { get; init; }
        public string AnchorText { get; init; }
    }
}
