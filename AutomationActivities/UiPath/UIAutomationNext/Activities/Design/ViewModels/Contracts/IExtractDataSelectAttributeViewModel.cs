/*
 * Declares a popup contract for choosing an attribute by integer index. It carries an optional
 * screen Position, the source column and extract-similar flag it was opened from, and keyboard and
 * window lifecycle hooks.
 */
using System.Drawing;
using System.Windows.Input;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface IExtractDataSelectAttributeViewModel
    {
        Point? Position { get; }
        DataSourceColumn FromColumn { get; }
        bool FromExtractSimilar { get; }
        bool CloseOnDeactivated { get; }

        void OnKeyUp(KeyEventArgs e);
        void AttributeSelected(int index);
        void OnSourceInitialized();

        void Show();
        void Close();
    }
}
