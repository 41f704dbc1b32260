using System;
using System.Activities;
using System.Activities.Statements;
using System.Activities.Validation;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// Validation constraints that look at the parents of an activity in the workflow.
    /// </summary>
    internal static class ActivityConstraints
    {
        /// <summary>
        /// Folds the parents of the activity of type <typeparamref name="TParent"/>, the innermost
        /// first, into one state with <paramref name="blockingCases"/>, starting from the default
        /// state; when <paramref name="predicate"/> does not hold for the final state, the
        /// constraint reports <paramref name="hint"/> as a warning or an error.
        /// </summary>
        public static Constraint CheckParentChain<TParent, TState>(
            Func<TParent, TState, TState> blockingCases,
            Func<TState, bool> predicate,
            Func<TState, string> hint,
            bool isWarning = false)
            where TParent : Activity
        {
            var element = new DelegateInArgument<Activity>();
            var context = new DelegateInArgument<ValidationContext>();
            var parents = new Variable<IEnumerable<Activity>>();
            var state = new Variable<TState>();

            return new Constraint<Activity>
            {
                Body = new ActivityAction<Activity, ValidationContext>
                {
                    Argument1 = element,
                    Argument2 = context,
                    Handler = new Sequence
                    {
                        Variables = { parents, state },
                        Activities =
                        {
                            new GetParentChain { ValidationContext = context, Result = parents },
                            new Assign<TState>
                            {
                                To = state,
                                Value = new InArgument<TState>(ctx => parents.Get(ctx).OfType<TParent>()
                                    .Aggregate(default(TState), (current, parent) => blockingCases(parent, current)))
                            },
                            new AssertValidation
                            {
                                Assertion = new InArgument<bool>(ctx => predicate(state.Get(ctx))),
                                Message = new InArgument<string>(ctx => hint(state.Get(ctx))),
                                IsWarning = isWarning
                            }
                        }
                    }
                }
            };
        }
    }
}
