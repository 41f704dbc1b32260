/*
 * Extracts the first capture group of a regular expression match from the given text.
 */
using System.Text.RegularExpressions;

using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
	internal class TransformationRegex : BaseTransformation
	{
		private readonly Regex _regex;
        
		public TransformationRegex() : this(string.Empty)
        {

        }

        public TransformationRegex(string expression) : base(TransformationType.Regex)
		{
            _regex = new Regex(expression, RegexOptions.Compiled);
        }

        public override string Apply(string text)
        {
            var match = _regex.Match(text);

            // Null when the expression defines no capture group, as with the parameterless
            // constructor's empty expression.
            return match.Groups.Count > 1 ? match.Groups[1].Value : null;
        }
	}
}
