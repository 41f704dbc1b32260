using System.Activities;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Turns a string argument into the text that the editors show, where variables stand between
/// delimiters, and back.
/// </summary>
internal interface IArgumentStringViewService
{
    InArgument<string>? StringViewToArgument(string? input, bool isXmlSyntax = true);

    string? StringViewToStringViewResolved(string? input, IVariablesProvider variablesProvider);

    string? StringViewToStringViewResolved(string? input, IVariablesProvider variablesProvider, out IEnumerable<string> undefinedVariables);

    string? ArgumentToStringView(InArgument<string>? arg);

    IEnumerable<string> GetUsedVariables(InArgument<string> arg);

    string? ArgumentToStringExpanded(InArgument<string>? arg, Func<string, string> variableTransform);

    string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesProvider variablesProvider, MissingVariableOptions? options = null);

    string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesProvider variablesProvider, out IEnumerable<string> undefinedVariables, MissingVariableOptions? options = null);

    IEnumerable<string> ParseVariables(string? text);
}
