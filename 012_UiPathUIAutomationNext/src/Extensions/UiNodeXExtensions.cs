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
    }
}
