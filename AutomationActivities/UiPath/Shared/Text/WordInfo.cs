using System.Drawing;

namespace UiPath.Shared.Text
{
    /// <summary>
    /// Both values are fixed at construction and cannot change afterwards.
    /// </summary>
    internal class WordInfo : IWordInfo
    {
        public WordInfo(string text, Rectangle area)
        {
            Text = text;
            Area = area;
        }

        public string Text { get; }
        public Rectangle Area { get; }
    }
}
