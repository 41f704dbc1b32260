/*
 * Groups an activity recorder, a keyboard recorder, a service resolver, a model item collection
 * and an object-repository flag into one object, with every property settable only in an object
 * initializer.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

internal class RecorderHelperWindowViewModelConfig
{
    public IActivityRecorder Recorder { get; init; }
    /// <summary>
    /// Nothing here validates the properties, so any reference left out of the initializer stays
    /// null.
    /// </summary>
    public ModelItemCollection InsertionContainer { get; init; }
        
    public IKeyboardRecorder KeyboardRecorder { get; init; }
        
    public IServiceResolver ServiceResolver { get; init; }
        
    /// <summary>
    /// Defaults to false when the initializer omits it.
    /// </summary>
    public bool EnforceObjectRepository { get; init; }
        
}
