// Stand-in for Xceed.Wpf.Toolkit.WizardCommands of a third-party WPF toolkit: the commands that
// move a wizard to its next or previous page.
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit;

public static class WizardCommands
{
    public static RoutedCommand NextPage { get; } = new RoutedCommand(nameof(NextPage), typeof(WizardCommands));

    public static RoutedCommand PreviousPage { get; } = new RoutedCommand(nameof(PreviousPage), typeof(WizardCommands));
}
