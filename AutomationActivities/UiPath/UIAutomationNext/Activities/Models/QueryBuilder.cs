/*
 * Folds filters into one predicate in call order with And or Or, keeping the running result as the
 * single item on its stack. There is no precedence: And(a).Or(b).And(c) yields (a || b) && c.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class QueryBuilder<T>
    {
        public static QueryBuilder<T> Create(Func<T, bool> filter) => new QueryBuilder<T>(filter);

        private Stack<Func<T, bool>> _stack = new Stack<Func<T, bool>>();

        public QueryBuilder() 
        { }

        public QueryBuilder(Func<T, bool> filter)
        {
            _stack.Push(filter);
        }

        public QueryBuilder<T> And(Func<T, bool> filter)
        {
            // The first filter is kept as it is, whichever operator is called.
            if (_stack.Count == 0)
            {
                _stack.Push(filter);
                return this;
            }

            var currentQuery = _stack.Pop();
            // Short-circuits, so the new filter runs only when the earlier result is true.
            Func<T, bool> combinedFilter = item => currentQuery(item) && filter(item);

            _stack.Push(combinedFilter);

            return this;
        }

        public QueryBuilder<T> Or(Func<T, bool> filter)
        {
            if (_stack.Count == 0)
            {
                _stack.Push(filter);
                return this;
            }

            var currentQuery = _stack.Pop();
            Func<T, bool> combinedFilter = item => currentQuery(item) || filter(item);

            _stack.Push(combinedFilter);

            return this;
        }

        public Func<T, bool> Filter
        {
            get
            {
                if (_stack.Count == 0)
                {
                    return item => true;
                }
                // First on a Stack returns its top item, which is the combined filter.
                return _stack.First();
            }
        }
    }
}
