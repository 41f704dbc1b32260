/*
 * Turns an activity tree and its known variables into generated code text, asynchronously.
 */
using UiPath.UIAutomationNext.Models;
using Activity = System.Activities.Activity;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IGenerateCodedWfService
{
    Task<string> GenerateCodeAsync(Activity root, IEnumerable<VariableInfo> variables);
}
