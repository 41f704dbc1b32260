/*
 * Finds the places in a list of candidate elements where a pattern tree matches, walking each
 * candidate's descendants depth first and driving one PatternInstance through them. Candidates
 * must match the root pattern and pass a tag-set check against the pattern's subtree tags;
 * successful matches are returned sorted by ascending Score.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal class PatternMatcher
{
    private readonly IAttributeComparer _comparer;
    private readonly ITagIdService _tagIdService;

    public PatternMatcher(IAttributeComparer comparer, ITagIdService tagIdService)
    {
        _comparer = comparer;
        _tagIdService = tagIdService;
    }

    public IList<PatternMatch> GetMatches(IList<PatternDomElement> elements, PatternData pattern)
    {
        var result = new List<PatternMatch>();

        var match = new PatternInstance(pattern);

        foreach (var element in elements)
        {
            if (pattern.Match(element, _comparer) && pattern.ChildrenTags.IsIncluded(element.ChildrenTag, _tagIdService))
            {
                // The instance is reused: after each candidate it is reset, and only the first
                // entry of its result is kept.
                DoMatch(element, match);
                if (match.IsSuccess)
                {
                    result.Add(match.Result.First());
                }

                match.Reset(pattern);
            }
        }

        result.Sort((a, b) => a.Score() - b.Score());

        return result;
    }

    private void DoMatch(PatternDomElement element, PatternInstance matchInstance)
    {
        var patternChildrenTags = matchInstance.PatternChildrenTags;
        // Elements that fail the tag-set check are skipped before IsMatch, so they also do not use
        // up the current pattern's miss allowance.
        if (patternChildrenTags != null && !patternChildrenTags.IsIncluded(element.ChildrenTag, _tagIdService))
        {
            return;
        }

        var isMatch = matchInstance.IsMatch(element, _comparer);

        if (matchInstance.IsCompleted || element.Children.IsNullOrEmpty())
        {
            return;
        }

        // On a miss only the level moves; states are not unwound.
        matchInstance.LevelDown(isMatch);

        foreach (var child in element.Children)
        {
            if (child.ChildrenTag.HasAny(matchInstance.PatternChildrenTags, _tagIdService))
            {
                // Each child is tried from a snapshot: a success ends the search, a failure rolls
                // back so the next sibling starts from the same state, and a still-open attempt
                // carries on to the next child.
                var prevState = matchInstance.Clone();
                DoMatch(child, matchInstance);
                if (matchInstance.IsSuccess)
                {
                    break;
                }
                else if (matchInstance.IsFailed)
                {
                    matchInstance.Restore(prevState);
                }
            }
        }

        matchInstance.LevelUp(isMatch);
    }
}
