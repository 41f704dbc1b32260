/*
 * Builds a parent/child tree of raw DOM elements under a synthetic root and indexes every node by
 * id for lookup and removal. Nodes are added in id order, each attached to the node its ParentId
 * names, which must already be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services
{
    internal class DOMTree
    {
        private readonly DOMTreeNode _root;

        private readonly IDictionary<int, DOMTreeNode> _nodes = new Dictionary<int, DOMTreeNode>();

        private DOMTree(DOMTreeNode root)
        {
            _root = root;
            _nodes.Add(_root.Id, _root);
        }

        public DOMTreeNode GetById(int id)
        {
            return _nodes.TryGetValue(id, out var result) == false ? null : result;
        }

        public bool TryGetById(int id, out DOMTreeNode node)
        {
            node = GetById(id);
            return node != null;
        }

        public IEnumerable<DOMTreeNode> GetNodes()
        {
            // The synthetic root is excluded.
            return _nodes.Values.Where(n => n != _root);
        }

        public void Remove(DOMTreeNode node)
        {
            // A parentless node is treated as the root and refused.
            var parent = node.GetParent();
            if (parent == null)
            {
                throw new InvalidOperationException("Root node can NOT be deleted");
            }

            // move the children of the current element to its parent
            foreach (var child in node.GetChildren())
            {
                // Children are lifted to the grandparent, so removing a node keeps its subtree in
                // the tree.
                child.SetParent(parent);
                parent.AddChild(child);
            }

            parent.RemoveChild(node);
            _nodes.Remove(node.Id);
        }

        private void Add(DOMRawUiNodeElement element)
        {
            // A ParentId that is not yet indexed leaves parent null, and AddChild then throws; a
            // repeated Id makes the dictionary Add throw.
            var parent = GetById(element.ParentId);
            var node = DOMTreeNode.Create(element, parent);
            parent.AddChild(node);
            _nodes.Add(node.Id, node);
        }

        public static DOMTree From(DOMRawUiNodeElement[] elements)
        {
            // Null or empty input gives no tree at all.
            if (elements.IsNullOrEmpty())
            {
                return null;
            }

            var result = new DOMTree(DOMTreeNode.CreateRoot());

            // it is IMPORTANT to keep the same order as the DOMRawUiNodeElement is created
            // in other words, element.Id should be the same as the index in the array
            foreach (var kvp in elements.OrderBy(f => f.Id))
            {
                result.Add(kvp);
            }

            return result;
        }
    }
}
