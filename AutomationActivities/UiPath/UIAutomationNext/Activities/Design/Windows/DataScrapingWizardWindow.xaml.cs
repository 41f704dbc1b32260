/*
 * Hosts the data scraping wizard and hands all of its logic to DataScrapingWizardViewModel. The
 * constructor builds the view model over the edited ModelItem, makes it the DataContext and routes
 * each wizard event and button click to the matching view model method. The properties expose the
 * named XAML pages, grid and button through IDataScrapingWizardWindow, so the view model can move
 * between pages and fill the grid without knowing the XAML names.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Core;
using Xceed.Wpf.Toolkit.Zoombox;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// Interaction logic for DataScrapingWizardWindow.xaml
    /// </summary>
    internal partial class DataScrapingWizardWindow : Window, IDataScrapingWizardWindow
    {
        public DataScrapingWizardWindow(ModelItem modelItem)
        {
            InitializeComponent();
            // The view model receives this window so it can use the page and grid accessors below,
            // which return XAML fields and so only work after InitializeComponent.
            ViewModel = new DataScrapingWizardViewModel(this, modelItem);
            DataContext = ViewModel;
            new ActivateOnShowBehavior().Attach(this);

            Closing += WizardWindow_Closing;

            Wizard.Next += WizardPageChanged_Next;

            Wizard.Previous += WizardPageChanged_Previous;

            Wizard.Help += Wizard_Help;

            EditMetadataButton.Click += EditMetadataButton_Click;

            ExtractDataButton.Click += ExtractDataButton_Click;
        }

        private void WizardWindow_Closing(object sender, CancelEventArgs e)
        {
            ViewModel.OnWindowClosing();
        }

        public DataScrapingWizardViewModel ViewModel { get; }

        public Wizard WizardControl => Wizard;

        public WizardPage FirstElementPage => PageFirstElement;

        public WizardPage SecondElementPage => PageSecondElement;

        public WizardPage ConfigureColumnsPage => PageConfigureColumns;

        public WizardPage PreviewDataPage => PagePreviewData;

        /// <summary>
        /// The setter lets the view model jump straight to a page, bypassing Next and Previous.
        /// </summary>
        public WizardPage CurrentPage
        {
            get => Wizard.CurrentPage;
            set => Wizard.CurrentPage = value;
        }

        public DataGrid DataPresenter => GridDataPresenter;

        Button IDataScrapingWizardWindow.ExtractDataButton => ExtractDataButton;

        /// <summary>
        /// Click supplies plain RoutedEventArgs, but the extraction method takes cancellable args,
        /// so new ones are built from the same event and source; because the handler is async void,
        /// an exception from the await reaches the dispatcher.
        /// </summary>
        private async void ExtractDataButton_Click(object sender, RoutedEventArgs e)
        {
            var cancelRoutedEventArgs = new CancelRoutedEventArgs(e.RoutedEvent, e.Source);
            await ViewModel.ExtractCorrelatedDataAsync(cancelRoutedEventArgs);
        }

        private void EditMetadataButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.OnEditMetadata();
        }

        private void Wizard_Help(object sender, RoutedEventArgs e)
        {
            ViewModel.OnHelp();
        }

        /// <summary>
        /// The wizard's own cancellable args are passed through, so the view model can set Cancel
        /// and stop the page change.
        /// </summary>
        private void WizardPageChanged_Previous(object sender, CancelRoutedEventArgs e)
        {
            ViewModel.OnPrevious(e);
        }

        private void WizardPageChanged_Next(object sender, CancelRoutedEventArgs e)
        {
            ViewModel.OnNext(e);
        }
    }
}
