using System;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IWindowAttachService
{
    /// <summary>
    /// areaOnScreen may be null, and mode is Window when omitted.
    /// </summary>
    Task<bool> AttachNodeAsync(IntPtr wHandle, IUiNodeX attachTarget, Rectangle? areaOnScreen, AttachNodeMode mode = AttachNodeMode.Window);
    Rectangle GetVisibleBounds(IUiNodeX node, AttachNodeMode mode);
    void AttachToActiveScreen(IntPtr hwnd);
}
