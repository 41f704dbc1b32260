/*
 * Turns filter entries, whose values are workflow arguments, into one predicate over a string
 * dictionary keyed by criterion. RegisterArguments binds each entry's value during metadata
 * caching. SaveValues reads those values at run time into a per-entry map. GetPredicate builds the
 * combined test from that map, so the three calls must come in that order.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Models
{
    public class FilterArgument
    {
        /// <summary>
        /// Runtime arguments are named from this prefix and the entry's position, so the first
        /// three filters become Arg0, Arg1 and Arg2.
        /// </summary>
        private const string _argumentPrefix = "Arg";

        public LogicalOperator LogicalOperator { get; set; }
        public List<FilterEntryArgument> Filters { get; set; }

        /// <summary>
        /// Keyed by entry reference, because FilterEntryArgument keeps the default equality. Holds
        /// the values from the last SaveValues call.
        /// </summary>
        private readonly Dictionary<FilterEntryArgument, string> _values = new Dictionary<FilterEntryArgument, string>();

        internal void RegisterArguments(NativeActivityMetadata metadata)
        {
            var args = Filters?.Select(x => x.Value).Cast<Argument>().ToArray();
            if (args.IsNullOrEmpty())
            {
                return;
            }

            for (var i = 0; i < args.Length; i++)
            {
                // A missing argument falls back to the object type, and its name still follows
                // position i.
                RuntimeArgument runtimeArg = new RuntimeArgument($"{_argumentPrefix}{i}", args[i]?.ArgumentType ?? typeof(object), ArgumentDirection.In);
                metadata.Bind(args[i], runtimeArg);
                metadata.AddArgument(runtimeArg);
            }
        }

        internal void SaveValues(ActivityContext context)
        {
            foreach (var filter in Filters)
            {
                // An entry without a value argument is still stored, as null, so the lookup in
                // GetPredicate finds it.
                _values[filter] = filter.Value?.Get(context);
            }
        }

        /// <summary>
        /// The same, for an activity that reads its arguments through the context wrapper.
        /// </summary>
        internal void SaveValues(IActivityContextWrapper context)
        {
            foreach (var filter in Filters)
            {
                _values[filter] = filter.Value == null ? null : context.Get(filter.Value);
            }
        }

        /// <summary>
        /// Each entry yields one test on the dictionary value under its criterion, and all tests
        /// are joined left to right with the single LogicalOperator. For Or with Name Contains "ab"
        /// and Title IsEmpty, the result is d =&gt; d["Name"].Contains("ab") ||
        /// string.IsNullOrEmpty(d["Title"]). With no entries, every item passes. A dictionary
        /// lacking a criterion makes the predicate throw.
        /// </summary>
        internal virtual Func<Dictionary<string, string>, bool> GetPredicate()
        {
            var queryBuilder = new QueryBuilder<Dictionary<string, string>>();
            foreach (var filter in Filters)
            {
                Func<Dictionary<string, string>, bool> predicate = null;
                // Throws KeyNotFoundException for an entry added after the last SaveValues call.
                var filterValue = _values[filter];
                switch (filter.Operator)
                {
                    // Contains and Equals compare ordinally and case-sensitively, while StartsWith
                    // and EndsWith use the current culture.
                    case StringFilterOperator.Contains:
                        predicate = s => s[filter.Criterion].Contains(filterValue);
                        break;
                    case StringFilterOperator.DoesNotContain:
                        predicate = s => !s[filter.Criterion].Contains(filterValue);
                        break;
                    case StringFilterOperator.Equals:
                        predicate = s => s[filter.Criterion].Equals(filterValue);
                        break;
                    case StringFilterOperator.DoesNotEqual:
                        predicate = s => !s[filter.Criterion].Equals(filterValue);
                        break;
                    case StringFilterOperator.StartsWith:
                        predicate = s => s[filter.Criterion].StartsWith(filterValue);
                        break;
                    case StringFilterOperator.EndsWith:
                        predicate = s => s[filter.Criterion].EndsWith(filterValue);
                        break;
                    case StringFilterOperator.IsEmpty:
                        // The two emptiness tests ignore the saved value.
                        predicate = s => string.IsNullOrEmpty(s[filter.Criterion]);
                        break;
                    case StringFilterOperator.IsNotEmpty:
                        predicate = s => !string.IsNullOrEmpty(s[filter.Criterion]);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown filter operator.");
                }
                switch (LogicalOperator)
                {
                    case LogicalOperator.And:
                        queryBuilder.And(predicate);
                        break;
                    case LogicalOperator.Or:
                        queryBuilder.Or(predicate);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown filter logical operator.");
                }
            }
            return queryBuilder.Filter;
        }       
    }
    public class FilterEntryArgument
    {
        public string Criterion { get; set; }
        public StringFilterOperator Operator { get; set; }
        public InArgument<string> Value { get; set; }
    }
}
