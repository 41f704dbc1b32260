// Stand-in for the design host's control library (outside code): the arguments of the
// FileSelected event of FilePathControl, with the chosen file's path.
using System.Windows;

namespace UiPath.Activities.Presentation
{
    public class FileSelectedRoutedEventArgs : RoutedEventArgs
    {
        public FileSelectedRoutedEventArgs(RoutedEvent routedEvent, object source, string path)
            : base(routedEvent, source)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
