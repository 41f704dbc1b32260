using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Puts text on the Windows clipboard; called on the dispatcher thread.
/// </summary>
internal class ClipboardService : IClipboardService
{
    public void SetClipboardText(string text) => Clipboard.SetText(text ?? string.Empty);
}
