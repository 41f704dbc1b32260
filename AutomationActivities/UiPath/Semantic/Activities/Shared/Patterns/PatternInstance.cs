/*
 * Tracks one attempt to match a pattern tree against a depth-first walk of elements, fed one
 * element at a time through IsMatch and told about descents and ascents through LevelDown and
 * LevelUp. Each MatchState holds a run of sibling patterns expected from one level; entering a
 * matched node's children pushes the parent state on a stack, and UpdateState pops finished
 * states, folding their matches into the parent's matches. Array patterns repeat their children,
 * numbering each pass, until the pattern after them matches. Clone and Restore snapshot and roll
 * back the state so the caller can backtrack after a failed branch.
 */
using System.Collections;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal class PatternInstance
{
    public PatternInstance(PatternData pattern)
    {
        CurrentLevel = 0;
        // The root pattern is wrapped in a one-item sequence so the top-level state treats it like
        // any run of siblings.
        _currentState = new MatchState(0, EnumerableFromPattern(pattern));
        _prevStates = new Stack<MatchState>();
        _state = State.Matching;
    }

    private PatternInstance(
        State state,
        int currentLevel,
        MatchState currentState,
        Stack<MatchState> prevStates,
        MatchState secondState)
    {
        this._state = state;
        this.CurrentLevel = currentLevel;
        this._currentState = currentState;
        this._prevStates = prevStates;
        this._secondState = secondState;
    }

    private static IEnumerable<PatternData> EnumerableFromPattern(PatternData pattern)
    {
        yield return pattern;
    }

    private MatchState _currentState;
    private MatchState _secondState;

    private Stack<MatchState> _prevStates;
    private State _state;

    public IList<PatternMatch> Result { get; private set; }

    public bool IsCompleted => _state != State.Matching;
    public bool IsFailed => _state == State.Failed;
    public bool IsSuccess => _state == State.Success;
    /// <summary>
    /// While an array loop is open the next element may match either the array's children or the
    /// pattern after the array, so no tag filter is offered.
    /// </summary>
    public TagFlags PatternChildrenTags => _secondState != null 
        ? null 
        : _currentState?.CurrentPattern?.ChildrenTags;
    public PatternData CurrentPattern => _currentState?.CurrentPattern;

    private int CurrentLevel { get; set; }

    public void Reset(PatternData pattern)
    {
        CurrentLevel = 0;
        _currentState = new MatchState(0, EnumerableFromPattern(pattern));
        _prevStates.Clear();
        _secondState = null;
        _state = State.Matching;
        Result = null;
    }

    /// <summary>
    /// Prepends, so nested loops read outer-first: a match stamped "[1]" by an inner array that
    /// later sits in outer pass 0 ends as "[0][1]".
    /// </summary>
    private static void UpdateMatchLoopSuffix(PatternMatch match, string suffix)
    {
        match.LoopSuffix = suffix + match.LoopSuffix;
        foreach (var child in match.ChildrenMatch)
        {
            UpdateMatchLoopSuffix(child, suffix);
        }
    }

    private static void AddChildResults(IList<PatternMatch> target, IList<PatternMatch> source, int? arrayRun)
    {
        if (arrayRun != null)
        {
            source.ForEach(t => UpdateMatchLoopSuffix(t, $"[{arrayRun.Value}]"));
        }

        target.AddRange(source);
    }

    /// <summary>
    /// Unwinds finished or abandoned states, then opens any array loops at the current pattern. A
    /// state is abandoned when its BeginLevel is deeper than CurrentLevel, meaning the walk has
    /// left the subtree where its patterns were expected.
    /// </summary>
    private void UpdateState()
    {
        while (_currentState != null && (_currentState.IsCompleted || _currentState.BeginLevel > CurrentLevel))
        {
            if (_currentState.IsCompleted)
            {
                var lastState = _currentState;
                _currentState = _prevStates.Count > 0 ? _prevStates.Pop() : null;
                if (_currentState != null)
                {
                    // A finished child run is folded into its parent: under an array the matches
                    // go straight into the array state's list, numbered with the pass count,
                    // otherwise into the children of the parent's last match.
                    AddChildResults(_currentState.CurrentPattern?.IsArray == true
                            ? _currentState.MatchList
                            : _currentState.MatchList.Last().ChildrenMatch,
                        lastState.MatchList, _currentState?.ArraysCompleted);
                }
                else
                {
                    // With no parent left the root run is done and its matches become the result.
                    Result = lastState.MatchList;
                }

                // A finished pass over an array's children counts as one pass; the array stays
                // current, so the loop at the end starts another pass.
                if (_currentState?.CurrentPattern?.IsArray == true)
                {
                    _currentState.ArraysCompleted++;
                }

                continue;
            }

            // Leaving a state unfinished is accepted only if some enclosing array has finished at
            // least one pass: the stack is unwound to that array, its collected passes go to its
            // parent, and matching moves past the array. If no such array exists the attempt
            // fails.
            while (_currentState != null)
            {
                _currentState = _prevStates.Count > 0 ? _prevStates.Pop() : null;
                var prevState = _prevStates.Count > 0 ? _prevStates.Peek() : null;

                if (_currentState?.CurrentPattern?.IsArray == true && _currentState?.ArraysCompleted > 0)
                {
                    _secondState = null;
                    if (prevState != null)
                    {
                        AddChildResults((prevState.CurrentPattern?.IsArray == true
                                ? prevState.MatchList
                                : prevState.MatchList.Last().ChildrenMatch),
                            _currentState.MatchList, null);
                    }
                    else
                    {
                        Result = _currentState.MatchList;
                    }

                    _currentState.Next();
                    if (_currentState.IsCompleted)
                    {
                        _currentState = _prevStates.Pop();
                    }

                    break;
                }
            }

            if (_currentState == null)
            {
                _state = State.Failed;
                return;
            }
        }

        if (_currentState == null)
        {
            // Every state completed up to the root, so the whole pattern matched.
            _state = State.Success;
            return;
        }

        // An array consumes no element of its own; its children are matched from the same
        // BeginLevel, and _secondState remembers the loop so IsMatch can leave it.
        while (_currentState.CurrentPattern is { IsArray: true, Children: not null })
        {
            //Array
            _secondState = _currentState;
            _prevStates.Push(_currentState);
            _currentState = new MatchState(_currentState.BeginLevel, _currentState.CurrentPattern.Children);
        }
    }

    internal bool IsMatch(PatternDomElement element, IAttributeComparer comparer)
    {
        if (_currentState?.CurrentPattern == null)
        {
            return false;
        }

        var isMatch = _currentState.CurrentPattern.Match(element, comparer);
        if (isMatch)
        {
            var elementPattern = new PatternMatch(element, _currentState.CurrentPattern, CurrentLevel);
            
            _currentState.MatchList.Add(elementPattern);
            _currentState.Next();
            var childrenPushed = false;
            // Children of the matched pattern are expected one level deeper, so their state begins
            // at CurrentLevel + 1; the level is raised only while UpdateState runs and then put
            // back, because the caller raises it through LevelDown when it descends.
            if (_currentState.LastMatched?.Children?.Count > 0)
            {
                _prevStates.Push(_currentState);
                _currentState = new MatchState(++CurrentLevel, _currentState.LastMatched.Children);
                childrenPushed = true;
            }

            UpdateState();
            CurrentLevel -= childrenPushed ? 1 : 0;
        }
        else if (_secondState?.ArraysCompleted > 0 && _secondState.NextPattern?.Match(element, comparer) == true)
        {
            // The element matched the pattern that follows an open array after at least one full
            // pass: the match is stored with the array's passes, the stack is cut back to the
            // array state, and its cursor skips both the array and the matched pattern.
            var elementPattern = new PatternMatch(element, _secondState.NextPattern, CurrentLevel);

            _secondState.MatchList.Add(elementPattern);
            while (_prevStates.Peek() != _secondState)
            {
                _prevStates.Pop();
            }

            _currentState = _prevStates.Pop();
            _currentState.Next();
            _currentState.Next();

            UpdateState();
            isMatch = true;
        }
        else if(_currentState.MaxDistance != -1)
        {
            // MaxDistance is the number of misses allowed for the current pattern, taken from its
            // MaxLevel: with MaxLevel 2 the third non-matching element fails the attempt, with 0
            // the first one does, and -1 means no limit.
            if ((_currentState.MaxDistance -= 1) < 0)
            {
                _state = State.Failed;
            }
        }

        return isMatch;
    }

    /// <summary>
    /// Copies the current state and every stacked state with their match lists; _secondState is
    /// carried over as the same reference.
    /// </summary>
    public PatternInstance Clone()
    {
        var prevStates = new Stack<MatchState>();
        foreach (var state in _prevStates)
        {
            prevStates.Push(state.Clone());
        }

        return new PatternInstance(_state, CurrentLevel, _currentState?.Clone(), prevStates, _secondState);
    }

    /// <summary>
    /// Takes copies from the snapshot rather than its own objects, so the same snapshot can serve
    /// another rollback.
    /// </summary>
    public void Restore(PatternInstance prevState)
    {
        _state = prevState._state;
        CurrentLevel = prevState.CurrentLevel;
        _currentState = prevState._currentState?.Clone();

        _prevStates = new Stack<MatchState>();
        foreach (var state in prevState._prevStates)
        {
            _prevStates.Push(state.Clone());
        }

        _secondState = prevState._secondState;
    }

    /// <summary>
    /// Called when the walk enters an element's children; with update false only the level moves
    /// and no state is unwound.
    /// </summary>
    public void LevelDown(bool update = true)
    {
        CurrentLevel++;
        if (update)
        {
            UpdateState();
        }
    }

    /// <summary>
    /// Called when the walk leaves an element's children; a completed instance is not updated
    /// further.
    /// </summary>
    public void LevelUp(bool update = true)
    {
        CurrentLevel--;
        if (update && !IsCompleted)
        {
            UpdateState();
        }
    }

    /// <summary>
    /// One run of sibling patterns expected from BeginLevel, with a cursor, the matches collected
    /// for it, and for an array pattern the count of finished passes.
    /// </summary>
    class MatchState
    {
        public MatchState(int level, IEnumerable<PatternData> source)
            : this(level, source as IReadOnlyList<PatternData> ?? source.ToList(), -1, new List<PatternMatch>(), null)
        {
        }

        /// <summary>
        /// steps replays Next to rebuild a cursor: the first Next reaches index 0 and each further
        /// step advances one, so Clone at index 2 passes 3 and ends at index 2, while -1 from the
        /// public constructor stops at index 0.
        /// </summary>
        private MatchState(int level, IReadOnlyList<PatternData> source, int steps, IList<PatternMatch> matchList, int? childrenCompleted)
        {
            BeginLevel = level;

            _patterns = source;
            _patternsIndex = -1;

            MatchList = matchList;

            Next();
            while (steps-- > 1)
            {
                Next();
            }

            // Set after the replay because Next resets ArraysCompleted to 0 or null.
            if (childrenCompleted != null)
            {
                ArraysCompleted = childrenCompleted;
            }
        }

        private readonly IReadOnlyList<PatternData> _patterns;
        private int _patternsIndex;

        public int MaxDistance { get; set; }
        public int BeginLevel { get; }
        public PatternData LastMatched { get; private set; }
        public PatternData CurrentPattern { get; private set; }
        public PatternData NextPattern { get; private set; }
        public bool IsCompleted { get; private set; } = false;
        public IList<PatternMatch> MatchList { get; }

        public int? ArraysCompleted { get; set; }

        /// <summary>
        /// Moves to the next sibling pattern, keeping the previous one as LastMatched and resetting
        /// the miss allowance from the new pattern's MaxLevel, or 0 without a context.
        /// </summary>
        public void Next()
        {
            LastMatched = CurrentPattern;

            _patternsIndex++;
            IsCompleted = _patternsIndex >= _patterns.Count;
            CurrentPattern = IsCompleted ? null : _patterns[_patternsIndex];
            var nextPatternIndex = _patternsIndex + 1;
            NextPattern = nextPatternIndex < _patterns.Count ? _patterns[nextPatternIndex] : null;
            
            MaxDistance = CurrentPattern?.Context?.MaxLevel ?? 0;
            
            if (CurrentPattern?.IsArray == true)
            {
                ArraysCompleted = 0;
            }
            else
            {
                ArraysCompleted = null;
            }
        }

        /// <summary>
        /// The copy rebuilds its position by replaying Next, so its MaxDistance starts fresh from
        /// the pattern instead of carrying over.
        /// </summary>
        public MatchState Clone()
        {
            var matchChildren = MatchList.Select(m => m.Clone()).ToList();
            
            return new MatchState(BeginLevel, _patterns, _patternsIndex + 1,
                matchChildren,
                ArraysCompleted);
        }

        /// <summary>
        /// Trims MatchList back to the snapshot's length, then restores each match the two lists
        /// share.
        /// </summary>
        public void Restore(MatchState state)
        {
            _patternsIndex = state._patternsIndex;
            ArraysCompleted = state.ArraysCompleted;

            while (MatchList.Count > state.MatchList.Count)
            {
                MatchList.RemoveAt(MatchList.Count - 1);
            }

            foreach (var (match1, match2) in MatchList.Zip(state.MatchList, (a, b) => (a, b)))
            {
                match1.Restore(match2);
            }
        }
    }

    private enum State
    {
        Matching,
        Success,
        Failed
    }
}
