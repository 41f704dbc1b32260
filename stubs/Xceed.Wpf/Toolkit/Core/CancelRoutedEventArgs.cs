// Stand-in for Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs of a third-party WPF toolkit: a routed
// event that its handler may cancel.
using System.Windows;

namespace Xceed.Wpf.Toolkit.Core;

public class CancelRoutedEventArgs : RoutedEventArgs
{
    public CancelRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
    {
    }

    public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
    {
    }

    public bool Cancel { get; set; }
}
