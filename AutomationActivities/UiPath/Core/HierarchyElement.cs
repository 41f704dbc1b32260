using UiPath.Core.Activities.Selectors;

namespace UiPath.Core
{
    /// <summary>
    /// One step of a selector as it was found on the screen: the tag that found the element (with
    /// only the attributes that still match) and how much of the original tag it kept.
    /// </summary>
    public class HierarchyElement
    {
        public HierarchyElement(SelectorTag tag, UiElement element, double matchRatio)
        {
            Tag = tag;
            Element = element;
            MatchRatio = matchRatio;
        }

        public SelectorTag Tag { get; }

        public UiElement Element { get; }

        /// <summary>
        /// The share of the original tag's attributes that the found element still matches: 1 when
        /// the tag found it unchanged.
        /// </summary>
        public double MatchRatio { get; }

        public bool IsExactMatch => MatchRatio >= 1;
    }
}
