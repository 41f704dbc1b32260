using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="Activate"/> activity.
/// </summary>
[ActivityFiltering(ActivityFilterType.Win32 | ActivityFilterType.Uwp)]
public sealed class ActivateFactory : TargetActivityFactory<Activate>
{
}
