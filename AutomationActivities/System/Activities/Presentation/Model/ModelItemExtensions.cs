/*
 * Extension methods that climb a ModelItem's Parent chain to find the variables and arguments
 * visible at a point in a workflow model. GetScopeVariableCollection stops at the first node that
 * owns a Collection<Variable> property and returns that editable collection. GetScopeVariables and
 * GetScopeArguments gather matching collections from the item up to the root, nearest node first,
 * and drop any later entry whose name was already seen, so an inner declaration hides an outer one
 * with the same name. All three return null or an empty sequence when the item is null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Activities.Presentation.Model
{
    internal static class ModelItemExtensions
    {
        /// <summary>
        /// Go up in the model object tree until a node that has a collection of Variable
        /// </summary>
        public static ModelItemCollection GetScopeVariableCollection(this ModelItem modelItem)
        {
            // The property type must be exactly Collection<Variable>; a subclass or an interface
            // type does not match here.
            var target = typeof(Collection<Variable>);
            for (; modelItem != null; modelItem = modelItem.Parent)
            {
                // Only the first matching property of a node is used, and the nearest ancestor
                // wins over outer ones.
                var node = modelItem.Properties.FirstOrDefault(property => property.IsCollection && property.PropertyType == target);
                if (node != null)
                {
                    return node.Collection;
                }
            }

            // Reached when no node up to the root has such a property, or when the item was null
            // to begin with.
            return null;
        }

        /// <summary>The activity that the item stands for; null for an item of anything else.</summary>
        public static Activity GetActivity(this ModelItem modelItem) => modelItem?.GetCurrentValue() as Activity;

        public static IEnumerable<Variable> GetScopeVariables(this ModelItem modelItem)
        {
            // Names are compared with the default ordinal, case-sensitive comparer, so "x" in an
            // inner scope hides an outer "x" but not an outer "X".
            var found = new HashSet<string>();
            IEnumerable<Variable> variables = GetScopeVariablesInternal(modelItem);
            foreach (Variable variable in variables)
            {
                if (!found.Contains(variable.Name))
                {
                    found.Add(variable.Name);
                    yield return variable;
                }
            }
        }

        public static IEnumerable<DynamicActivityProperty> GetScopeArguments(this ModelItem modelItem)
        {
            var found = new HashSet<string>();
            IEnumerable<DynamicActivityProperty> arguments = GetScopeArgumentsInternal(modelItem);
            foreach (DynamicActivityProperty argument in arguments)
            {
                if (!found.Contains(argument.Name))
                {
                    found.Add(argument.Name);
                    yield return argument;
                }
            }
        }

        private static IEnumerable<Variable> GetScopeVariablesInternal(ModelItem modelItem)
        {
            if (modelItem == null) { yield break; }
            // Looser than GetScopeVariableCollection: any collection property whose type can be
            // assigned to IEnumerable<Variable> counts, and OfType drops properties whose computed
            // value is null.
            var collections = 
                modelItem.Properties.Where(a => a.IsCollection && typeof(IEnumerable<Variable>).IsAssignableFrom(a.PropertyType))
                                    .Select(a => a.ComputedValue)
                                    .OfType<IEnumerable<Variable>>()
                                    .SelectMany(a => a);
            // The current node's variables come before those of every ancestor, which is the order
            // the callers' name filter relies on; iterators nest one level per ancestor.
            foreach (var variable in collections.Concat(GetScopeVariablesInternal(modelItem.Parent)))
            {
                yield return variable;
            }
        }

        private static IEnumerable<DynamicActivityProperty> GetScopeArgumentsInternal(ModelItem modelItem)
        {
            if (modelItem == null) { yield break; }
            // The property type is not checked; a collection property counts only when its
            // computed value is a KeyedCollection<string, DynamicActivityProperty>.
            var collections =
                modelItem.Properties.Where(a => a.IsCollection)
                                    .Select(a => a.ComputedValue)
                                    .OfType<KeyedCollection<string, DynamicActivityProperty>>()
                                    .SelectMany(a => a);
            foreach (var variable in collections.Concat(GetScopeArgumentsInternal(modelItem.Parent)))
            {
                yield return variable;
            }
        }
    }
}
