/*
 * Exposes one call that places a string on the clipboard as text.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IClipboardService : IService
    {
        void SetClipboardText(string text);
    }
}
