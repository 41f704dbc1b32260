using System;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Windows
{
    /// <summary>
    /// The window of the object picker, showing its view model's object selector; it has no caption
    /// buttons, as the pick or its cancel closes it.
    /// </summary>
    internal partial class ObjectRepositoryElementWindow : RibbonWindow, IWindow
    {
        public ObjectRepositoryElementWindow(IObjectRepositoryElementWindowViewModel viewModel)
        {
            viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            viewModel.Window = this;
            DataContext = viewModel;

            InitializeComponent();

            var chrome = WindowChrome.GetChrome(this);
            if (chrome != null)
            {
                chrome.HasCloseButton = false;
                chrome.HasMaximizeButton = false;
                chrome.HasMinimizeButton = false;
            }

            SizeChanged += (s, ev) => viewModel.OnSizeChanged(new System.Drawing.SizeF((float)ev.NewSize.Width, (float)ev.NewSize.Height));
        }
    }
}
