/*
 * Contract for a data scraping wizard window built on the Xceed Wizard control. It exposes its
 * view model, four named wizard pages, the current page and window state, a data grid and an
 * extract button, plus Activate and Close.
 */
using Xceed.Wpf.Toolkit;

using System.Windows;

using System.Windows.Controls;

using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IDataScrapingWizardWindow
    {
        DataScrapingWizardViewModel ViewModel { get; }
        Wizard WizardControl { get; }
        WizardPage FirstElementPage { get; }
        WizardPage SecondElementPage { get; }
        WizardPage ConfigureColumnsPage { get; }
        WizardPage PreviewDataPage { get; }

        bool Activate();
        void Close();

        /// <summary>
        /// Fully qualified so that it names the WPF window state enum.
        /// </summary>
        System.Windows.WindowState WindowState { get; set; }
        WizardPage CurrentPage { get; set; }
        DataGrid DataPresenter { get; }
        Button ExtractDataButton { get; }
    }
}
