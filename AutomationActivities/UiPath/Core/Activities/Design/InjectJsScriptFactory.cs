using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="InjectJsScript"/> activity.
/// </summary>
[ActivityFiltering(ActivityFilterType.Win32)]
public sealed class InjectJsScriptFactory : TargetActivityFactory<InjectJsScript>
{
}
