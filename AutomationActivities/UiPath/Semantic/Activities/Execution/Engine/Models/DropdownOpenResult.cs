/*
 * Dropdown open outcomes. Failed is zero, so an unset value reads as Failed.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal enum DropdownOpenResult
{
    Failed,
    Opened,
    AutoSelected
}
