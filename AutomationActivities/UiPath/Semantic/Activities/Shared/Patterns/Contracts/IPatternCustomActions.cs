/*
 * Contract for custom processing run on one pattern match.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IPatternCustomActions
    {
        void Process(PatternMatch match);
    }
}
