using System;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IWindowAttachService
{
    Task<bool> AttachNodeAsync(IntPtr wHandle, IUiNodeX attachTarget, Rectangle? areaOnScreen, AttachNodeMode mode = AttachNodeMode.Window);
    Rectangle GetVisibleBounds(IUiNodeX node, AttachNodeMode mode);
    void AttachToActiveScreen(IntPtr hwnd);
}
