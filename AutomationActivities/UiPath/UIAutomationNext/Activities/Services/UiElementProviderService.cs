/*
 * Wraps a UI node in a UiElement through UiElement.From, or returns null when AsDriver yields no
 * driver for the node.
 */
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class UiElementProviderService : IUiElementProviderService
    {
        public UiElement Create(IUiNodeX nodeX)
        {
            if (nodeX.AsDriver() == null)
            {
                return null;
            }

            return UiElement.From(nodeX);
        }
    }
}
