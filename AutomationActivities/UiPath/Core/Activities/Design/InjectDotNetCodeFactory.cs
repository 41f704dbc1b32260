using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="InjectDotNetCode"/> activity.
/// </summary>
[ActivityFiltering(ActivityFilterType.Win32 | ActivityFilterType.Uwp)]
public sealed class InjectDotNetCodeFactory : TargetActivityFactory<InjectDotNetCode>
{
}
