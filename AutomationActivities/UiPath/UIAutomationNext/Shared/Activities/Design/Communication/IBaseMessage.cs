namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

/// <summary>
/// A marker: RequestTypeProvider caches only the types that implement it.
/// </summary>
internal interface IBaseMessage
{
}
