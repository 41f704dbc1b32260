/*
 * Pairs a typed array of analysis nodes with the element match they relate to. Instances are built
 * only through From, because the constructor and every init accessor are private.
 */
using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal record AdvancedAnalysisHierarchy
    {
        private readonly AdvancedAnalysisNode[] _nodes;
        private readonly AdvancedAnalysisHierarchyType _type;
        private readonly IUiNodeElementMatch _referenceElement;

        private AdvancedAnalysisHierarchy()
        {
        }

        public AdvancedAnalysisNode[] Nodes
        {
            get => _nodes;
            private init => _nodes = value;
        }

        public AdvancedAnalysisHierarchyType Type
        {
            get => _type;
            private init => _type = value;
        }

        public IUiNodeElementMatch ReferenceElement
        {
            get => _referenceElement;
            private init => _referenceElement = value;
        }

        public static AdvancedAnalysisHierarchy From(
            AdvancedAnalysisHierarchyType type,
            IUiNodeElementMatch referenceElement,
            AdvancedAnalysisNode[] nodes)
        {
            // A null nodes argument becomes an empty array, so Nodes is never null; record
            // equality compares this array by reference, not by contents.
            return new AdvancedAnalysisHierarchy
            {
                Type = type,
                ReferenceElement = referenceElement,
                Nodes = nodes ?? Array.Empty<AdvancedAnalysisNode>()
            };
        }
    }
}
