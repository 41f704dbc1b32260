using System;
using System.Collections.Generic;
using UiPath.Shared.Activities.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Helpers
{
    internal static class VariableHelper
    {
        /// <summary>
        /// Compares variable names as the project's expression language does: Visual Basic ignores
        /// case, C# does not.
        /// </summary>
        public static IComparer<string> GetVariableNameComparer() =>
            ArgumentFactoryHelper.ProjectLanguage == Language.CSharp ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
    }
}
