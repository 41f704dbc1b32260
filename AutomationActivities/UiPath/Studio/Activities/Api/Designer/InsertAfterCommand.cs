/*
 * Record that holds a command id as an IInsertCommandBehavior, with equality based on that id.
 */
using UiPath.Api.Attributes;
namespace UiPath.Studio.Activities.Api.Designer;

[FeatureRequirement("DesignerContextMenuV1")]
public sealed record InsertAfterCommand(string CommandId) : IInsertCommandBehavior;
