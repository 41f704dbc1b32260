using System;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Core.Activities.Services
{
    /// <summary>
    /// Finds the classic activities' UI elements for the object library's search: an element by
    /// the selector of a stored object, and whether it is the element the user indicated.
    /// </summary>
    internal class UiNodeProvider : IUiNodeProvider
    {
        private readonly Func<UiNode> _desktop;

        public UiNodeProvider()
        {
            _desktop = () => UiElement.DesktopNode?.Invoke();
        }

        /// <summary>
        /// The element that the full selector finds from the desktop; null when none does, the
        /// selector is not valid or the automation driver is not there.
        /// </summary>
        public object GetNode(string selector)
        {
            if (string.IsNullOrWhiteSpace(selector))
            {
                return null;
            }

            try
            {
                return UiElement.From(_desktop()?.FromSelector(selector));
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                return null;
            }
        }

        /// <summary>
        /// Whether the two (elements or driver nodes) are the same element on the screen.
        /// </summary>
        public bool AreSame(object node, object other)
        {
            var first = AsDriverNode(node);
            var second = AsDriverNode(other);
            if (first == null || second == null)
            {
                return false;
            }

            return ReferenceEquals(first, second) || first.IsEqual(second);
        }

        private static UiNode AsDriverNode(object node) => node switch
        {
            UiNode uiNode => uiNode,
            UiElement element => (element.NodeX as IDriverUiNode)?.UiNode,
            _ => null
        };
    }
}
