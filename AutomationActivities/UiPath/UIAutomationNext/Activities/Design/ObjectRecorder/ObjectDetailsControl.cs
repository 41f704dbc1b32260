using System.Windows.Controls;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;

/// <summary>
/// Shows the details of a captured object: the view of its view model. The part holds no view of
/// its own for the details, so the view model is shown as the content.
/// </summary>
internal class ObjectDetailsControl : ContentControl
{
    public ObjectDetailsControl(IObjectDetailsViewModel viewModel)
    {
        DataContext = viewModel;
        Content = viewModel;
    }
}
