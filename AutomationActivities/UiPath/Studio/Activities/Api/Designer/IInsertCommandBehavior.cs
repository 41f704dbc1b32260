using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Designer;

/// <summary>
/// Where a command is inserted in the designer's context menu: <see cref="InsertAfterCommand"/>,
/// <see cref="InsertBeforeCommand"/>, <see cref="InsertFirstInGroup"/> or <see cref="InsertLastInGroup"/>.
/// </summary>
[FeatureRequirement(Constants.DesignerContextMenuV1)]
public interface IInsertCommandBehavior
{
}
