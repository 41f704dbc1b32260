namespace UiPath.UIAutomationNext.Contracts
{
    using IUiElement = global::UiPath.Core.Activities.IUiElement;

    internal static class UiElementExtensions
    {
        /// <summary>
        /// The element's driver node as the runtime services take it; null for no element or an
        /// element without a node.
        /// </summary>
        public static IUiNodeX ToNodeX(this IUiElement element) =>
            element?.uiNode == null ? null : new UiNodeX(element.uiNode);
    }
}
