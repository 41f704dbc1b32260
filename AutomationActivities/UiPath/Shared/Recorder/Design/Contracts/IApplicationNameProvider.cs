namespace UiPath.Shared.Recorder.Design.Contracts;

/// <summary>
/// It declares no members; implementing it only marks a type.
/// </summary>
internal interface IApplicationNameProvider
{
}
