/*
 * States of a NetSuite popup dropdown, from None (0) to Completed (4).
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum NetSuitePopupDropdownState
{
    None,
    Searching,
    Selectable,
    Invalid,
    Completed
}
