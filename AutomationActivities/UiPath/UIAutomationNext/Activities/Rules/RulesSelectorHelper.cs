using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Rules
{
    /// <summary>
    /// Reads the selectors that the analyzer rules inspect. A selector comes as the text of the
    /// workflow's value, so a literal one may still be in its quotes, with its inner quotes doubled.
    /// </summary>
    internal static class RulesSelectorHelper
    {
        private const string ExcelApp = "excel.exe";

        private static readonly SelectorService s_selectorService = new SelectorService();

        /// <summary>
        /// False for no selector and for a value that is not a selector, such as an expression
        /// built from variables.
        /// </summary>
        public static bool TryGetSelector(string selector, out SelectorModel model) =>
            s_selectorService.TryCreate(Clean(selector), out model);

        /// <summary>
        /// The applications that the selector's tags name, each once, in the order they come; none
        /// for a value that is not a selector.
        /// </summary>
        public static IEnumerable<string> GetAppNames(string selector)
        {
            if (!TryGetSelector(selector, out var model))
            {
                return Enumerable.Empty<string>();
            }

            return model.Tags
                .Select(t => t.GetAttribute("app"))
                .Where(a => !string.IsNullOrWhiteSpace(a))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// The selector starts in an Excel window.
        /// </summary>
        public static bool IsExcel(SelectorModel selector) =>
            string.Equals(selector?.Tags.FirstOrDefault()?.GetAttribute("app"), ExcelApp, StringComparison.OrdinalIgnoreCase);

        private static string Clean(string selector)
        {
            var trimmed = selector?.Trim();
            var unquoted = trimmed.Unquote();
            return ReferenceEquals(unquoted, trimmed) ? trimmed : unquoted.Replace("\"\"", "\"");
        }
    }
}
