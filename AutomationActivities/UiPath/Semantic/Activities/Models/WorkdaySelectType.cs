/*
 * Workday select kinds. None is zero, the default value.
 */
namespace UiPath.Semantic.Activities.Models;

public enum WorkdaySelectType
{
    None,
    MultiSelect,
    Select
}
