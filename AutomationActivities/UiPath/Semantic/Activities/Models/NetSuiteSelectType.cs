/*
 * NetSuite select kinds, from plain select to popup and multi-select. None is zero.
 */
namespace UiPath.Semantic.Activities.Models;

public enum NetSuiteSelectType
{
    None,
    Select,
    PopupSelect,
    MultiSelect
}
