/*
 * Turns a JSON array of action objects into StepAction records, and separately rewrites a variable
 * expression into C# source text that calls string.Concat or string.Format. ParseActionsResponse
 * reads each object's description, element_id, method_type, variable and default_value fields,
 * then builds the record. ParseElementId turns the element id into a nullable int.
 * ParseStringValue strips surrounding single quotes from the default value. The methods share no
 * state.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Contracts.Wingman;

internal static class PromptToActivitiesParser
{
    public static StepAction[] ParseActionsResponse(JArray actions)
    {
        // Every field except description is read with ?., so a missing optional field becomes null
        // instead of throwing.
        return actions.Select(action => 
        (
            Description: action["description"].Value<string>(), 
            ElementId: ParseElementId(action["element_id"]),
            MethodType: action["method_type"]?.Value<string>(),
            Variable: action["variable"]?.Value<string>(),
            DefaultValue: action["default_value"]?.Value<string>()
        ))
        .Select(x => ParseStepAction(x.Description, x.MethodType, x.ElementId, x.Variable, x.DefaultValue))
        .ToArray();
    }

    /// <summary>
    /// Parses a long variable expression and replaces it with string.Format 
    /// </summary>
    public static string ParseVariableExpression(string expression, (string Name, Type DataType)[] variables)
    {
        string formatString = expression;

        // The concatenation form ignores the variables list. For example, "'Hello ' + $name"
        // splits into "'Hello '" and "$name", which become "\"Hello \"" and "name", giving
        // string.Concat("Hello ", name).
        if (expression.Contains("$") && expression.Contains(" + "))
        {
            string[] parts = expression.Split(new[] { " + " }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("'"))
                    parts[i] = $"\"{parts[i][1..]}";
                if (parts[i].EndsWith("'"))
                    parts[i] = $"{parts[i][..^1]}\"";
                if (parts[i].StartsWith("$"))
                    parts[i] = $"{parts[i][1..]}";
            }
            return "string.Concat(" + string.Join(", ", parts) + ")";
        }

        // Regex matching is pretty unreliable, instead we build our own list of positions with variables sorted by length (longest first, to avoid partial matches)
        var foundVars = new List<(int IndexOf, string PlaceholderName, string Name, Type DataType)>(); 


        // Only the first occurrence of each variable is found here. A match is dropped when its
        // start lies inside an already recorded placeholder. For example, with variables nameFull
        // and name in "$nameFull", "$nameFull" is recorded at 0, and "$name" at 0 is skipped.
        foreach(var variable in variables.OrderByDescending(v => v.Name.Length)) {
            string placeholderName = $"${variable.Name}";

            int placeholderIndex = formatString.IndexOf(placeholderName, StringComparison.OrdinalIgnoreCase);
            if (placeholderIndex >= 0 && !foundVars.Any(
                x => placeholderIndex >= x.IndexOf && placeholderIndex < x.IndexOf + x.PlaceholderName.Length 
            )) {
                // matched clar variable and should not intersect with other already matched found variables
                foundVars.Add((placeholderIndex, placeholderName, variable.Name, variable.DataType));
            }
        }

        // An expression that is only one string variable is returned as its bare name, without
        // string.Format.
        if (foundVars.Count == 1 && foundVars[0].DataType == typeof(string) && expression.Length == foundVars[0].PlaceholderName.Length)
        {
            return foundVars[0].Name;
        }

        // Sorting by position makes {0}, {1}, and so on follow the order in the text. Replacing
        // the longest placeholder first keeps "$name" from eating the start of "$nameFull".
        // Regex.Replace then rewrites every occurrence, ignoring case. For example, "Hi $first
        // $last" becomes string.Format("Hi {0} {1}", first, last).
        var orderedFoundVars = foundVars.OrderBy(x => x.IndexOf).ToArray();
        foreach (int i in Enumerable.Range(0, orderedFoundVars.Length).OrderByDescending(j => orderedFoundVars[j].PlaceholderName.Length))
        {
            string newPlaceholderName = $"{{{i}}}";
            formatString = Regex.Replace(formatString, Regex.Escape(orderedFoundVars[i].PlaceholderName), newPlaceholderName, RegexOptions.IgnoreCase);
        }
        
        string typeFormatString = $"string.Format(\"{formatString}\", {string.Join(", ", orderedFoundVars.Select(x => x.Name))})";
        return typeFormatString;
    }

    private static StepAction ParseStepAction(string description, string methodType, int? id, string variable, string defaultValue) =>
        new StepAction(description, methodType, id, variable, ParseStringValue(defaultValue));
    /// <summary>
    /// Removes only one outer pair of single quotes, so "'abc'" becomes "abc". A value quoted on
    /// one side only is returned unchanged.
    /// </summary>
    private static string ParseStringValue(string argument)
    {
        if (argument is null)
            return null;

        string arg = argument;

        if (arg.StartsWith("'") && arg.EndsWith("'"))
            arg = arg[1..^1];

        return arg;
    }

    /// <summary>
    /// A missing token, or text that int.TryParse rejects, yields null instead of an error.
    /// </summary>
    private static int? ParseElementId(JToken elementId) => 
        int.TryParse(elementId?.Value<string>(), out int id) ? id : null;

    public record StepAction(
        string Description, 
        string Method, 
        int? ElementId, 
        string Variable = null,
        string VariableDefaultValue = null
    )
    {
        /// <summary>
        /// The match is exact and case-sensitive, so only the method "finish" counts.
        /// </summary>
        public bool IsFinish => Method == "finish";
    }
}
