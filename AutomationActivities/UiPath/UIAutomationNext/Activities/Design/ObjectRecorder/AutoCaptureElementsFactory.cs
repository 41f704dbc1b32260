namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;

/// <summary>
/// What the design host's object library makes its automatic capture of elements from, handed to it
/// as an object by the object library's element selection. The host's capture contract is not part
/// of this package, and nothing here calls into it.
/// </summary>
internal class AutoCaptureElementsFactory
{
}
