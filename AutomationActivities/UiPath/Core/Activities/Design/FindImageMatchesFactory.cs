using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="FindImageMatches"/> activity.
/// </summary>
[ActivityFiltering(ActivityFilterType.Win32 | ActivityFilterType.Uwp)]
public sealed class FindImageMatchesFactory : TargetActivityFactory<FindImageMatches>
{
}
