using System.Windows.Data;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    /// <summary>
    /// An icon of a highlight option button: a resource name, the converter that turns it into an
    /// image, and its size.
    /// </summary>
    internal class HighlightOptionButtonIcon
    {
        public HighlightOptionButtonIcon(string name, IValueConverter converter, int width, int height)
        {
            Name = name;
            Converter = converter;
            Width = width;
            Height = height;
        }

        public string Name { get; }

        public IValueConverter Converter { get; }

        public int Width { get; }

        public int Height { get; }
    }
}
