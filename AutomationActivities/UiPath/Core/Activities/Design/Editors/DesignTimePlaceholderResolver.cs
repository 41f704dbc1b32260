/*
 * Collects the variables and arguments that a workflow model item can see at design time into
 * dictionaries keyed by name. The constructor takes a snapshot of them once. UpdateVariables and
 * UpdateArguments then merge in the placeholders that callers have queued in AddedVariables and
 * AddedArguments. GetVariables and GetArguments return the same dictionaries the updates write to,
 * so callers see every merge made after they asked.
 */
using System.Collections.Generic;
using System.Linq;
using ModelItem = System.Activities.Presentation.Model.ModelItem;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationCore.UiExplorer;

namespace UiPath.Core.Activities.Design.Editors
{
    public class DesignTimePlaceholderResolver : PlaceholderResolver
    {
        private readonly Dictionary<string, InternalPlaceholder> _scopeVariables;
        private readonly Dictionary<string, InternalPlaceholder> _scopeArguments;

        public DesignTimePlaceholderResolver(ModelItem modelItem)
        {
            // Entries with no current value, entries of another type, and null conversion results
            // are all dropped. ToDictionary throws if two visible variables share a name.
            _scopeVariables = modelItem
                .GetScopeVariables()
                .Select(v => (v?.GetCurrentValue()) as System.Activities.Variable)
                .WhereNotNull()
                .Select(InternalPlaceholder.FromVariable)
                .WhereNotNull()
                .ToDictionary(v => v.Name);

            _scopeArguments = modelItem
                .GetScopeArguments()
                .Select(a => (a?.GetCurrentValue()) as System.Activities.DynamicActivityProperty)
                .WhereNotNull()
                .Select(InternalPlaceholder.FromArgument)
                .WhereNotNull()
                .ToDictionary(a => a.Name);

            // Both lists start empty, so an update called before anything is queued leaves the
            // dictionaries unchanged.
            AddedVariables = new List<InternalPlaceholder>();
            AddedArguments = new List<InternalPlaceholder>();
        }

        public override void UpdateVariables()
        {
            foreach (var v in AddedVariables)
            {
                // A new name adds the queued object itself. An existing name keeps its original
                // object and only takes the queued Value, so for example a queued "x" with Value 5
                // overwrites the Value of the scope's "x" entry.
                if (!_scopeVariables.ContainsKey(v.Name))
                {
                    _scopeVariables.Add(v.Name, v);
                }
                else
                {
                    _scopeVariables[v.Name].Value = v.Value;
                }
            }
        }

        public override void UpdateArguments()
        {
            foreach (var a in AddedArguments)
            {
                if (!_scopeArguments.ContainsKey(a.Name))
                {
                    _scopeArguments.Add(a.Name, a);
                }
                else
                {
                    _scopeArguments[a.Name].Value = a.Value;
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by a caller affect this
        /// resolver.
        /// </summary>
        public override Dictionary<string, InternalPlaceholder> GetVariables()
        {
            return _scopeVariables;
        }

        public override Dictionary<string, InternalPlaceholder> GetArguments()
        {
            return _scopeArguments;
        }
    }
}
