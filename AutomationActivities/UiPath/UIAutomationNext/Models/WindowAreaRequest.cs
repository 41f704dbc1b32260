using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The window whose area is asked for, and the area of the element inside it.
/// </summary>
internal class WindowAreaRequest
{
    public IUiNodeX Node { get; set; }

    public Rectangle NodeArea { get; set; }
}
