namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="TakeScreenshot"/> activity.
/// </summary>
public sealed class TakeScreenshotFactory : TargetActivityFactory<TakeScreenshot>
{
}
