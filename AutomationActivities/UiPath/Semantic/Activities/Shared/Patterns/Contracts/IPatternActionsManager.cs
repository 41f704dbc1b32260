/*
 * Contract for applying a pattern's actions to one match.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IPatternActionsManager
    {
        void Apply(PatternMatch match, PatternActions actions, Pattern pattern);
    }
}
