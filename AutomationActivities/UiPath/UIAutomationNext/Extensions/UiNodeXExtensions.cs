using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class UiNodeXExtensions
    {
        /// <summary>
        /// The driver node that the found element wraps; null when it wraps none.
        /// </summary>
        public static UiNode AsDriver(this IUiNodeX nodeX)
        {
            return (nodeX as IDriverUiNode)?.UiNode;
        }

        /// <summary>
        /// What identifies the element: the driver's serialized form of its node; null when it
        /// wraps no driver node.
        /// </summary>
        public static string GetId(this IUiNodeX nodeX)
        {
            return nodeX.AsDriver()?.SerializeNode();
        }

        /// <summary>
        /// The same element: the same wrapper, or wrappers of the same driver node.
        /// </summary>
        public static bool IsSameNode(this IUiNodeX nodeX, IUiNodeX other)
        {
            return ReferenceEquals(nodeX, other) || (nodeX?.AsDriver() is { } node && Equals(node, other?.AsDriver()));
        }

        /// <summary>
        /// The OCR engines the driver offers for a mobile device's screen; none without a driver node.
        /// </summary>
        public static IEnumerable<UiMobileOCRSetting> QueryMobileOCRSettings(this IUiNodeX nodeX)
        {
            return nodeX.AsDriver()?.QueryMobileOCRSettings() ?? Enumerable.Empty<UiMobileOCRSetting>();
        }
    }
}
