/*
 * Immutable choice of how unresolved variables render: as a wildcard when UseWildcard is set,
 * WildcardValue overriding the default wildcard.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    internal class MissingVariableOptions
    {
        public MissingVariableOptions(bool useWildcard, string? wildcardValue = null)
        {
            UseWildcard = useWildcard;
            WildcardValue = wildcardValue;
        }

        public bool UseWildcard { get; }

        public string? WildcardValue { get; }
    }
}
