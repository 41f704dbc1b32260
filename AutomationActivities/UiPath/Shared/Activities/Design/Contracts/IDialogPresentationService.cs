/*
 * Abstracts showing a WPF window modally and returning its nullable dialog result.
 */
using System.Windows;

namespace UiPath.Shared.Activities.Design.Contracts
{
    internal interface IDialogPresentationService
    {
        bool? ShowDialog(Window window);
    }
}
