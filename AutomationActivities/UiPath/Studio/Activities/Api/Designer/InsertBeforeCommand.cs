using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Designer;

/// <summary>
/// Argument to be used when <see cref="Constants.InsertCommandsV1"/>.
/// </summary>
/// <param name="CommandId">The command before which the new command will be inserted.</param>
[FeatureRequirement(Constants.DesignerContextMenuV1)]
public sealed record InsertBeforeCommand(string CommandId) : IInsertCommandBehavior;
