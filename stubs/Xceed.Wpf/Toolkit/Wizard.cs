// Stand-in for Xceed.Wpf.Toolkit.Wizard of a third-party WPF toolkit: holds its pages and the
// current one, and raises Next, Previous and Help for the window to handle; the page commands move
// to the page's next or previous page (else the one beside it) unless a handler cancels.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Core;

namespace Xceed.Wpf.Toolkit;

public class Wizard : ItemsControl
{
    public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent(nameof(Next), RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

    public static readonly RoutedEvent PreviousEvent = EventManager.RegisterRoutedEvent(nameof(Previous), RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

    public static readonly RoutedEvent HelpEvent = EventManager.RegisterRoutedEvent(nameof(Help), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

    public static readonly DependencyProperty CurrentPageProperty =
        DependencyProperty.Register(nameof(CurrentPage), typeof(WizardPage), typeof(Wizard));

    public Wizard()
    {
        // The constructor binds no Finish, Cancel or Help command, so unlike the toolkit's Wizard,
        // Help is never raised.
        CommandBindings.Add(new CommandBinding(WizardCommands.NextPage, (_, _) => Move(NextEvent, CurrentPage?.NextPage ?? Neighbour(1)),
            (_, e) => e.CanExecute = CurrentPage?.CanSelectNextPage == true));
        CommandBindings.Add(new CommandBinding(WizardCommands.PreviousPage, (_, _) => Move(PreviousEvent, CurrentPage?.PreviousPage ?? Neighbour(-1)),
            (_, e) => e.CanExecute = CurrentPage?.CanSelectPreviousPage == true));
    }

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

    protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        base.OnItemsChanged(e);
        CurrentPage ??= Items.Count > 0 ? Items[0] as WizardPage : null;
    }

    private void Move(RoutedEvent routedEvent, WizardPage page)
    {
        var args = new CancelRoutedEventArgs(routedEvent, this);
        RaiseEvent(args);
        if (!args.Cancel && page != null)
        {
            CurrentPage = page;
        }
    }

    private WizardPage Neighbour(int step)
    {
        var index = Items.IndexOf(CurrentPage) + step;
        return index >= 0 && index < Items.Count ? Items[index] as WizardPage : null;
    }
}
