/*
 * Window bound to an IControlViewModel that rejects a null model and, once content has rendered,
 * gives itself a nearly transparent white background.
 */
using System;
using System.Windows;
using System.Windows.Media;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    internal partial class WebViewSelectionWindow : InputWindow
    {
        private readonly IControlViewModel _viewModel;

        public WebViewSelectionWindow(IControlViewModel viewModel)
        {
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            DataContext = _viewModel;

            InitializeComponent();

            ContentRendered += (_, _) =>
            {
                // Alpha is 1 of 255, so the white is barely visible but not fully transparent.
                Background = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
            };
        }
    }
}
