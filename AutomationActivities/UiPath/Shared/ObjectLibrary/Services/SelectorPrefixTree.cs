using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary.Services
{
    /// <summary>
    /// The selectors of library objects, each under the longest other selector that it starts with
    /// (a window's selector above the selectors of the elements in it). A search looks for the
    /// object whose selector finds the indicated UI node, and skips every selector below one that
    /// finds nothing.
    /// </summary>
    internal class SelectorPrefixTree
    {
        private readonly IUiNodeProvider _uiNodeProvider;
        private readonly List<Node> _roots = new List<Node>();

        private SelectorPrefixTree(IUiNodeProvider uiNodeProvider)
        {
            _uiNodeProvider = uiNodeProvider;
        }

        /// <summary>
        /// The selector of an object is the first searchable attribute of its first content that the
        /// serialization info can read and isContentCompatible accepts; objects without one are left
        /// out.
        /// </summary>
        public static async Task<SelectorPrefixTree> FromObjects(
            DesignRepository repo,
            SerializationInfo serInfo,
            IEnumerable<LibraryObject> objects,
            IUiNodeProvider uiNodeProvider,
            Func<string, bool> isContentCompatible,
            CancellationToken ct)
        {
            var nodes = new List<Node>();
            foreach (var obj in objects)
            {
                var contents = (await repo.EnumerateContent(obj.Reference, ct)).ToList();
                foreach (var contentName in serInfo.GetCompatibleContentNames().Where(c => contents.Contains(c) && isContentCompatible(c)))
                {
                    var data = await repo.GetContent(obj.Reference, contentName, ct);
                    var selector = serInfo.Attributes?.Process(new StringBuilder(data), null).FirstOrDefault(a => a.IsSearchable)?.Value;
                    if (!string.IsNullOrEmpty(selector))
                    {
                        nodes.Add(new Node(obj, selector));
                        break;
                    }
                }
            }

            var tree = new SelectorPrefixTree(uiNodeProvider);
            // Shorter selectors first, so that each prefix is in the tree before the selectors
            // that extend it.
            foreach (var node in nodes.OrderBy(n => n.Selector.Length))
            {
                tree.Insert(node);
            }

            return tree;
        }

        /// <summary>The object of the type whose selector finds the node; the longest selector wins.</summary>
        public Task<Node> Search(object node, string type)
        {
            return Task.FromResult(Search(_roots, node, type));
        }

        private Node Search(IEnumerable<Node> nodes, object indicated, string type)
        {
            Node found = null;
            foreach (var node in nodes)
            {
                var uiNode = _uiNodeProvider.GetNode(node.Selector);
                if (uiNode == null)
                {
                    continue;
                }

                if (node.LibraryObject.Type == type && _uiNodeProvider.AreSame(uiNode, indicated))
                {
                    found = node;
                }

                found = Search(node.Children, indicated, type) ?? found;
            }

            return found;
        }

        private void Insert(Node node)
        {
            var siblings = _roots;
            Node parent;
            while ((parent = siblings.FirstOrDefault(s => node.Selector.StartsWith(s.Selector, StringComparison.Ordinal))) != null)
            {
                siblings = parent.Children;
            }

            siblings.Add(node);
        }

        internal class Node
        {
            public Node(LibraryObject libraryObject, string selector)
            {
                LibraryObject = libraryObject;
                Selector = selector;
            }

            public LibraryObject LibraryObject { get; }

            public string Selector { get; }

            public List<Node> Children { get; } = new List<Node>();
        }
    }
}
