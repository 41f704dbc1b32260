using System.Drawing;

namespace UiPath.Shared.Text
{
    /// <summary>
    /// A word that OCR or the driver read, with its area on the screen or image.
    /// </summary>
    internal interface IWordInfo
    {
        string Text { get; }
        Rectangle Area { get; }
    }
}
