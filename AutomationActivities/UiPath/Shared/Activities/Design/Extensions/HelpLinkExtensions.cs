using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace UiPath.Shared.Activities.Design.Extensions
{
    internal static class HelpLinkExtensions
    {
        /// <summary>
        /// Help (F1) in the element opens the link in the default browser.
        /// </summary>
        public static void SetHelpLink(this UIElement element, string helpLink)
        {
            element.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (_, _) => Process.Start(helpLink)));
        }
    }
}
