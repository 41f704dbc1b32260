/*
 * Code-behind for the view that lists the current location's items and breadcrumbs. It forwards
 * left double-clicks and scrolling to the bottom to the browser view model, which it captures from
 * DataContext. It also exposes two bindable string header properties. The handlers call the view
 * model directly, so one must already be set when they fire.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.ViewModels;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Views
{
    /// <summary>
    /// Interaction logic for SelectedLocationView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SelectedLocationView : UserControl
    {
        public static readonly DependencyProperty NameHeaderProperty =
            DependencyProperty.Register("NameHeader", typeof(string), typeof(SelectedLocationView));

        public static readonly DependencyProperty DateModifiedHeaderProperty =
            DependencyProperty.Register("DateModifiedHeader", typeof(string), typeof(SelectedLocationView));

        public string NameHeader
        {
            get => GetValue(NameHeaderProperty) as string;
            set => SetValue(NameHeaderProperty, value);
        }

        public string DateModifiedHeader
        {
            get => GetValue(DateModifiedHeaderProperty) as string;
            set => SetValue(DateModifiedHeaderProperty, value);
        }

        private RemoteResourceBrowserViewModel _viewModel;

        public SelectedLocationView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of another type, or null, leaves the view model captured earlier in
            // place.
            var viewModel = DataContext as RemoteResourceBrowserViewModel;

            if (viewModel != null)
            {
                _viewModel = viewModel;
            }
        }

        private async void CurrentLocationListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Right and middle double-clicks are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                await _viewModel.ExpandOrOpenSelectedLocation();
            }
        }

        private async void BreadcrumbListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                await _viewModel.UpdateBreadcrumbItems();
            }
        }

        private async void CurrentLocationListViewItem_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Loads the next page only when no fetch is running, more pages exist, the user
            // scrolled down and the viewport reached the end. Example: offset 800 plus viewport
            // 200 reaches extent 1000 and triggers a load; upward scrolls never do.
            if (!_viewModel.IsSpinnerLoading && _viewModel.NextPageToken != null && e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight)
            {
                await _viewModel.OnLoadMoreFiles();
            }
        }
    }
}
