using System.Drawing;
using System.Runtime.InteropServices;

namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// A Win32 rectangle, given by its edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rectangle ToRectangle() => Rectangle.FromLTRB(Left, Top, Right, Bottom);
    }
}
