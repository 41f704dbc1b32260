// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.TextBounds of the third-party syntax editor: where a piece of text is drawn.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public struct TextBounds
    {
        public TextBounds(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public double Left { get; }

        public double Top { get; }

        public double Width { get; }

        public double Height { get; }
    }
}
