namespace System.Drawing
{
    /// <summary>
    /// Rectangle arithmetic of the recorder and the semantic services: scaling by a factor, the
    /// union of two areas, and the conversions between whole and fractional rectangles.
    /// </summary>
    internal static class RecorderRectangleExtensions
    {
        /// <summary>
        /// Position and size multiplied by the factor, rounded to whole pixels.
        /// </summary>
        public static Rectangle Scale(this Rectangle rectangle, double factor) =>
            new Rectangle(
                (int)Math.Round(rectangle.X * factor),
                (int)Math.Round(rectangle.Y * factor),
                (int)Math.Round(rectangle.Width * factor),
                (int)Math.Round(rectangle.Height * factor));

        /// <summary>
        /// The smallest rectangle that holds both; an empty one adds nothing.
        /// </summary>
        public static Rectangle UnionWith(this Rectangle rectangle, Rectangle other) =>
            rectangle.IsEmpty ? other : other.IsEmpty ? rectangle : Rectangle.Union(rectangle, other);

        public static RectangleF ToRectangleF(this Rectangle rectangle) => rectangle;

        public static Rectangle ToRectangle(RectangleF rectangle) => Rectangle.Round(rectangle);
    }
}
