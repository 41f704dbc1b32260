using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UiPath.Core;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationCore.UiExplorer
{
    /// <summary>
    /// Resolves the placeholders of a selector, written as {{name}}, from the variables and
    /// arguments a subclass gives; names the user adds wait in AddedVariables and AddedArguments.
    /// </summary>
    public abstract class PlaceholderResolver : IPlaceholderResolver
    {
        /// <summary>
        /// Matches {{name}} with no braces inside the name. "{{ a }}" yields "a" after the trim
        /// below, and "{{a{b}}" is not matched.
        /// </summary>
        private static readonly Regex s_placeholder = new Regex(@"\{\{([^{}]+)\}\}");
        private static readonly Regex s_validName = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

        public List<InternalPlaceholder> AddedVariables { get; set; } = new List<InternalPlaceholder>();

        public List<InternalPlaceholder> AddedArguments { get; set; } = new List<InternalPlaceholder>();

        public NBrowserType? RuntimeBrowser { get; set; }

        public abstract Dictionary<string, InternalPlaceholder> GetVariables();

        public abstract Dictionary<string, InternalPlaceholder> GetArguments();

        public abstract void UpdateVariables();

        public abstract void UpdateArguments();

        public bool Exists(string name) => GetVariables().ContainsKey(name) || GetArguments().ContainsKey(name);

        public bool IsValidName(string name) => name != null && s_validName.IsMatch(name);

        public string ResolveProperties(string selector, out IReadOnlyCollection<string> notDefined)
        {
            var missing = new List<string>();
            var variables = GetVariables();
            var arguments = GetArguments();
            // A null selector gives null, with no names reported.
            var resolved = selector == null ? null : s_placeholder.Replace(selector, match =>
            {
                var name = match.Groups[1].Value.Trim();
                // A variable wins over an argument of the same name.
                var placeholder = variables.TryGetValue(name, out var variable) ? variable : arguments.TryGetValue(name, out var argument) ? argument : null;
                // A name that is unknown or has a null value counts as not defined, and stays in
                // the text as written, braces included.
                if (placeholder?.Value == null)
                {
                    missing.Add(name);
                    return match.Value;
                }

                return placeholder.Value.ToString();
            });

            // A name used twice is reported once.
            notDefined = missing.Distinct().ToList();
            return resolved;
        }
    }
}
