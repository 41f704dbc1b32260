using System.Drawing;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Finds the area on screen of the window that holds an element.
/// </summary>
internal interface IWindowAreaService
{
    Rectangle GetWindowArea(WindowAreaRequest request);
}
