/*
 * Declares static routed commands, grouped for selector, informative screenshot and image actions.
 * Each field is its own RoutedCommand instance. A button or CommandBinding must therefore
 * reference the exact static field to be matched. When executed, the command routes up the element
 * tree until a binding handles it.
 */
using System.Windows.Input;

namespace UiPath.Core.Activities.Design
{
    public class SelectorCommands
    {
        public static readonly ICommand Indicate = new RoutedCommand();
        public static readonly ICommand EditSelector = new RoutedCommand();
        public static readonly ICommand OpenInUiExplorer = new RoutedCommand();
        /// <summary>
        /// SelectorCommands.AddToLibrary and ImageCommands.AddToLibrary are separate instances, so
        /// a binding registered for one does not respond to the other.
        /// </summary>
        public static readonly ICommand AddToLibrary = new RoutedCommand();
        public static readonly ICommand ValidateChildren = new RoutedCommand();
        public static readonly ICommand ShowInLibrary = new RoutedCommand();
        public static readonly ICommand UnlinkFromLibrary = new RoutedCommand();
    }

    #region Image

    public class InformativeScreenshotCommands
    {
        public static readonly ICommand Set = new RoutedCommand();
        public static readonly ICommand Remove = new RoutedCommand();
        public static readonly ICommand Show = new RoutedCommand();
    }

    public class ImageCommands
    {
        public static readonly ICommand Grab = new RoutedCommand();
        public static readonly ICommand Load = new RoutedCommand();
        public static readonly ICommand Save = new RoutedCommand();
        public static readonly ICommand IndicateScope = new RoutedCommand();
        public static readonly ICommand AddToLibrary = new RoutedCommand();
    }

    #endregion
}
