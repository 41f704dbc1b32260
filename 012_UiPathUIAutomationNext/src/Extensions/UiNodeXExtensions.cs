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
    }
}
