/*
 * Describes one node of an analysis hierarchy: its node handle, tag, top-level, selector, match
 * and live flags, and its attributes. Unlike the filter and hierarchy records, it has public init
 * accessors and an implicit public constructor, so callers fill it with an object initializer.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal record AdvancedAnalysisNode
    {
        private readonly IUiNodeX _nodeX;
        private readonly string _tag;
        private readonly bool _isTopLevel;
        private readonly bool _isInSelector;
        private readonly bool _isMatch;
        private readonly bool _isLive;
        /// <summary>
        /// No default is substituted here, so Attributes stays null unless it is set; record
        /// equality compares this array by reference.
        /// </summary>
        private readonly AdvancedAnalysisNodeAttribute[] _attributes;

        public IUiNodeX NodeX
        {
            get => _nodeX;
            init => _nodeX = value;
        }

        public string Tag
        {
            get => _tag;
            init => _tag = value;
        }

        public bool IsTopLevel
        {
            get => _isTopLevel;
            init => _isTopLevel = value;
        }

        public bool IsInSelector
        {
            get => _isInSelector;
            init => _isInSelector = value;
        }

        public bool IsMatch
        {
            get => _isMatch;
            init => _isMatch = value;
        }

        public bool IsLive
        {
            get => _isLive;
            init => _isLive = value;
        }

        public AdvancedAnalysisNodeAttribute[] Attributes
        {
            get => _attributes;
            init => _attributes = value;
        }
    }
}
