using System.Windows;
using Xceed.Wpf.Toolkit.Core;

namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// Event to be emit in order to cancel the movement to the next page.
    /// </summary>
    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs args);
}
