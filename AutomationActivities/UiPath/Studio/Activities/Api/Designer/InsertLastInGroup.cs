using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Designer;

/// <summary>
/// Argument to be used when <see cref="Constants.InsertCommandsV1"/>.
/// </summary>
/// <param name="GroupId">The group id in which the command should be inserted last.</param>
[FeatureRequirement(Constants.DesignerContextMenuV1)]
public sealed record InsertLastInGroup(string GroupId) : IInsertCommandBehavior;
