// Stand-in for UiPath.Activities.Presentation.LoadingOverlaySpinner of the design host's control
// library: a spinner shown while something loads, here an indeterminate progress bar.
using System.Windows.Controls;

namespace UiPath.Activities.Presentation
{
    public class LoadingOverlaySpinner : ContentControl
    {
        public LoadingOverlaySpinner()
        {
            Content = new ProgressBar { IsIndeterminate = true, Width = 120, Height = 8 };
        }
    }
}
