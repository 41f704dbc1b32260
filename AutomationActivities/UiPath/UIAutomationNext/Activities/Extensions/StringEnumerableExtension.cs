/*
 * Turns a list of strings into an InArgument<string[]> whose expression is an array literal in the
 * project's expression language.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CSharp.Activities;
using Microsoft.VisualBasic.Activities;
using UiPath.Shared.Activities.Services;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class StringEnumerableExtension
    {
        public static InArgument<string[]> GetInArgumentStringArrayExpression(this IEnumerable<string> buttons)
        {
            // An array input is reused as is, so the sequence is not enumerated again.
            var newButtons = buttons as string[] ?? buttons.ToArray();
            if (newButtons.Any())
            {
                // Entries are joined unquoted, so each must already be a valid expression.
                // Example: "Yes" and "No" in quotes give "Yes", "No". Trim removes the leading ",
                // " and also any commas or spaces at either end of the first or last entry.
                var inButtons = newButtons.Aggregate(string.Empty, (total, entry) => total + ", " + entry).Trim(',',' ');
                InArgument<string[]> stringBuilder;

                switch (ArgumentFactoryHelper.ProjectLanguage)
                {
                    case Language.VB:
                        stringBuilder = new InArgument<string[]>(new VisualBasicValue<string[]>("New String(){" + inButtons + "}"));
                        break;
                    case Language.CS:
                        stringBuilder = new InArgument<string[]>(new CSharpValue<string[]>("new string[]{" + inButtons + "}"));
                        break;
                    default:
                        // Any language other than VB or C# throws.
                        throw new InvalidOperationException();
                }

                return stringBuilder;
            }

            // An empty input gives an argument with no expression.
            return new InArgument<string[]>();
        }
    }
}
