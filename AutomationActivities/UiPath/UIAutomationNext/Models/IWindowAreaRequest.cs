/*
 * Describes a window area by node, with an optional node rectangle, an optional window handle and
 * a flag to exclude the drop shadow.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    internal interface IWindowAreaRequest
    {
        IUiNodeX Node { get; }
        Rectangle? NodeArea { get; }
        nint? WindowHandle { get; }
        bool ExcludeDropShadow { get; }
    }
}
