// Stand-in for Xceed.Wpf.Toolkit.Wizard of a third-party WPF toolkit: holds its pages and the
// current one, and raises Next, Previous and Help for the window to handle.
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.Core;

namespace Xceed.Wpf.Toolkit;

public class Wizard : ItemsControl
{
    public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent(nameof(Next), RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

    public static readonly RoutedEvent PreviousEvent = EventManager.RegisterRoutedEvent(nameof(Previous), RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

    public static readonly RoutedEvent HelpEvent = EventManager.RegisterRoutedEvent(nameof(Help), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

    public static readonly DependencyProperty CurrentPageProperty =
        DependencyProperty.Register(nameof(CurrentPage), typeof(WizardPage), typeof(Wizard));

    public event CancelRoutedEventHandler Next
    {
        add => AddHandler(NextEvent, value);
        remove => RemoveHandler(NextEvent, value);
    }

    public event CancelRoutedEventHandler Previous
    {
        add => AddHandler(PreviousEvent, value);
        remove => RemoveHandler(PreviousEvent, value);
    }

    public event RoutedEventHandler Help
    {
        add => AddHandler(HelpEvent, value);
        remove => RemoveHandler(HelpEvent, value);
    }

    public WizardPage CurrentPage
    {
        get => (WizardPage)GetValue(CurrentPageProperty);
        set => SetValue(CurrentPageProperty, value);
    }
}
