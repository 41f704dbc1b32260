/*
 * An immutable pair of a word's text and its bounding rectangle.
 */
using System.Drawing;

namespace UiPath.UIAutomationNext.Activities.Models
{
    public class NWordInfo
    {
        public NWordInfo(string text, Rectangle area)
        {
            Text = text;
            Area = area;
        }

        public string Text { get; }
        public Rectangle Area { get; }
    }
}
