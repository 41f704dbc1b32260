/*
 * Exposes one shared WPF routed command for elements to bind and handle.
 */
using System.Windows.Input;

namespace UiPath.Core.Activities.Design
{
    public class CacheContainerCommands
    {
        public static readonly ICommand RemoveUnusedCaches = new RoutedCommand();
    }
}
