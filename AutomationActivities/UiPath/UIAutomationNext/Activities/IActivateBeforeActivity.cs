/*
 * Contract for activities with a boolean ActivateBefore workflow input argument.
 */
using System.Activities;

namespace UiPath.UIAutomationNext.Activities;

internal interface IActivateBeforeActivity
{
    InArgument<bool> ActivateBefore { get; set; }
}
