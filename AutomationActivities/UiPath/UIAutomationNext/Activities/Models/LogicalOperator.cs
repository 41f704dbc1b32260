/*
 * And and Or operators, each tagged with a localized display-name key.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Models;

public enum LogicalOperator
{
    [LocalizedDisplayName("FilterOperatorAndDisplayName")]
    And,

    [LocalizedDisplayName("FilterOperatorOrDisplayName")]
    Or
}
