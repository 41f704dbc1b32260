using System.Activities;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Turns a string argument into the text that the editors show, where variables stand between
/// delimiters, and back.
/// </summary>
internal interface IArgumentStringViewService
{
    /// <summary>
    /// resetUniqueVariableNames is passed by editors that have just made new variables; the
    /// service keeps no names between calls, so every call reads the names afresh from the input.
    /// </summary>
    InArgument<string>? StringViewToArgument(string? input, bool isXmlSyntax = true, bool resetUniqueVariableNames = false);

    string? StringViewToStringViewResolved(string? input, IVariablesProvider variablesProvider);

    string? StringViewToStringViewResolved(string? input, IVariablesProvider variablesProvider, out IEnumerable<string> undefinedVariables);

    string? ArgumentToStringView(InArgument<string>? arg);

    IEnumerable<string> GetUsedVariables(InArgument<string> arg);

    string? ArgumentToStringExpanded(InArgument<string>? arg, Func<string, string> variableTransform);

    string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesProvider variablesProvider, MissingVariableOptions? options = null);

    string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesProvider variablesProvider, out IEnumerable<string> undefinedVariables, MissingVariableOptions? options = null);

    /// <summary>
    /// The same, with the values of a running activity's variables.
    /// </summary>
    string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesResolver variablesResolver, MissingVariableOptions? options = null);

    IEnumerable<string> ParseVariables(string? text);
}
