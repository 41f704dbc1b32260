namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;

/// <summary>
/// What the design host's object library makes its object recorder from, handed to it as an object
/// by the object library's element selection. The host's recorder contract is not part of this
/// package, and nothing here calls into it.
/// </summary>
internal class ObjectRecorderFactory
{
}
