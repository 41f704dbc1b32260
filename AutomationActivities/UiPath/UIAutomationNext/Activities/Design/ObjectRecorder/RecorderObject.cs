namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;

/// <summary>
/// An object the recorder holds while its details are edited: the repository entry of the element.
/// </summary>
internal class RecorderObject
{
    public ObjectRepositoryTargetData ObjectRepositoryTarget { get; set; }
}
