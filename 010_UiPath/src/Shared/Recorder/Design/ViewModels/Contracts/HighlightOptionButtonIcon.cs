using System.Windows.Data;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    /// <summary>
    /// An icon of a highlight option button: a resource name, the converter that turns it into an
    /// image, and its size.
    /// </summary>
    internal class HighlightOptionButtonIcon
    {
        public HighlightOptionButtonIcon(string name, IValueConverter converter, double width, double height)
        {
            Name = name;
            Converter = converter;
            Width = width;
            Height = height;
        }

        public string Name { get; }

        public IValueConverter Converter { get; }

        public double Width { get; }

        public double Height { get; }
    }
}
