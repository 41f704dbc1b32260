namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A screen of the object repository: the application that its elements are found in.
/// </summary>
internal interface IObjectRepositoryScreenData
{
    TargetApp TargetApp { get; }
}
