/*
 * Keeps DOMRawUiNodeElement items in a mutable tree whose root, made by CreateRoot, holds no
 * element. Nodes made by Create get a parent link, but the parent's child list is filled only
 * through AddChild. Re-parenting takes three calls: RemoveChild on the old parent, SetParent, and
 * AddChild on the new parent. The flattened descendant arrays are built on first request and then
 * kept, and later AddChild or RemoveChild calls leave them unchanged, so flatten only once the
 * tree is complete.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;


namespace UiPath.Semantic.Activities.Services
{
    internal class DOMTreeNode
    {
        private DOMTreeNode _parent;
        private readonly List<DOMTreeNode> _children = new List<DOMTreeNode>();
        /// <summary>
        /// These caches stay null until first use and are never reset.
        /// </summary>
        private DOMTreeNode[] _flatNonContainerChildrenCache, _flatChildrenCache;

        private DOMTreeNode(DOMRawUiNodeElement element, DOMTreeNode parent)
        {
            Element = element;
            _parent = parent;
        }

        /// <summary>
        /// The root has a null Element, so its Id is -1.
        /// </summary>
        public int Id => Element?.Id ?? -1;

        public bool IsRoot => _parent == null;
       
        public DOMRawUiNodeElement Element { get;}

        public IEnumerable<DOMTreeNode> GetChildren() => _children;

        public DOMTreeNode GetParent() => _parent;

        /// <summary>
        /// The root may be passed here; its Id, -1, is the ParentId of a top-level element. This does
        /// not move the node between child lists; callers do that with AddChild and RemoveChild.
        /// </summary>
        public void SetParent(DOMTreeNode parent)
        {
            _parent = parent;
            Element.ParentId = parent.Id;
        }

        public void RemoveChild(DOMTreeNode child) => _children.Remove(child);

        public void AddChild(DOMTreeNode child) => _children.Add(child);

        public DOMTreeNode[] GetFlatNonContainerChildren()
        {
            if (_flatNonContainerChildrenCache != null) return _flatNonContainerChildrenCache;
            _flatNonContainerChildrenCache = GetFlatChildrenInternal(this, false).ToArray();
            return _flatNonContainerChildrenCache;
        }

        public DOMTreeNode[] GetFlatChildren()
        {
            if (_flatChildrenCache != null) return _flatChildrenCache;
            _flatChildrenCache = GetFlatChildrenInternal(this, true).ToArray();
            return _flatChildrenCache;
        }

        /// <summary>
        /// This is a depth-first walk that uses a stack and leaves out the starting node. Children
        /// are pushed in list order, so the last child comes out first. For example, with children
        /// [A, B] where A has child A1, the yield order is B, A, A1.
        /// </summary>
        private static IEnumerable<DOMTreeNode> GetFlatChildrenInternal(DOMTreeNode node, bool includeContainers)
        {
            var childrenStack = new Stack<DOMTreeNode>();
            node.GetChildren().ForEach(childrenStack.Push);

            while (childrenStack.Count > 0)
            {
                var currentNode = childrenStack.Pop();

                // ignore container elements
                if (includeContainers || !currentNode.Element.IsContainer())
                    yield return currentNode;

                // push on stack all children nodes of the current node
                currentNode.GetChildren().ForEach(childrenStack.Push);
            }
        }

        public static DOMTreeNode CreateRoot() => new DOMTreeNode(null, null);

        public static DOMTreeNode Create(DOMRawUiNodeElement element, DOMTreeNode parent) => new DOMTreeNode(element, parent);
    }
}
