using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

/// <summary>
/// Recorder for activities like Type into, Click, Get Text, StudioX Selection etc.
/// </summary>
internal interface IActivityRecorder : IRecorder
{
    /// <summary>
    /// The selection mode to be used by the recorder
    /// </summary>
    SelectionMode SelectionMode { get; }

    /// <summary>
    /// The selection actions to be used in candidate search
    /// </summary>
    ISelectionActions SelectionActions { get; }

    /// <summary>
    /// The selection interaction to be used in candidate search
    /// </summary>
    ISelectionInteraction SelectionInteraction { get; }

    /// <summary>
    /// Handles the KeyUp event of the recorder.
    /// </summary>
    /// <param name="e">Arguments of the key pressed</param>
    /// <returns></returns>
    Task HandleKeyUpAsync(KeyboardInputEventArgs e);
}
