/*
 * Code-behind for the selection helper panel. It hooks itself to its view model and turns recorder
 * mouse clicks into the command of the button under the pointer.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;

namespace UiPath.Core.Activities.Design.Services.Selection;

/// <summary>
/// Interaction logic for UIASelectionHelperControl.xaml
/// </summary>
internal partial class UIASelectionHelperControl : UserControl, IUIASelectionHelperControl, ISelectionControl
{
    public UIASelectionHelperControl(IUIASelectionHelperViewModel viewModel)
    {
        viewModel.Control = this;
        DataContext = viewModel;
        InitializeComponent();
    }

    /// <inheritdoc />
    public void MouseClick(UiPath.Shared.Recorder.Contracts.MouseInputEventArgs args)
    {
        if (args.Handled)
        {
            return;
        }

        // Picks the first enabled button with a command that is under the mouse.
        var cmdButton = MainBorder.GetAllLogical<ButtonBase>()
            .Where(b => b.Command != null)
            .FirstOrDefault(b => b.IsEnabled && b.IsMouseOver);

        cmdButton?.Command?.Execute(null);
        // Marked handled even when no button matched, so the click never falls through.
        args.Handled = true;
    }
}
