/*
 * Exposes the design-time resolver's variables and arguments as plain sequences. Two static
 * helpers write new placeholders into the workflow model. Arguments go into the Properties
 * collection of the root ActivityBuilder, and variables go into the scope's variable collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationCore.UiExplorer;

namespace UiPath.Core.Activities.Design.Editors
{
    public class PlaceholderManager : IPlaceholderManager
    {
        private readonly DesignTimePlaceholderResolver _placeholderResolver;

        public PlaceholderManager(DesignTimePlaceholderResolver placeholderResolver)
        {
            _placeholderResolver = placeholderResolver;
        }

        public IEnumerable<InternalPlaceholder> GetVariables()
        {
            return _placeholderResolver.GetVariables().Values;
        }

        public IEnumerable<InternalPlaceholder> GetArguments()
        {
            return _placeholderResolver.GetArguments().Values;
        }

        /// <summary>
        /// Empty input returns without changes. A root that is not an ActivityBuilder throws
        /// InvalidOperationException, and a missing Properties collection returns quietly. A name
        /// that already exists throws ArgumentException, but any arguments added before it stay
        /// added.
        /// </summary>
        internal static void AddArguments(ModelItem modelItem, IEnumerable<InternalPlaceholder> argumentsToAdd)
        {
            // Materialized once, so the input is not enumerated again by Any and the loop.
            var args = argumentsToAdd.ToList();
            if (!args.Any())
            {
                return;
            }
            var sequence = modelItem?.Root;
            var builder = sequence?.GetCurrentValue() as ActivityBuilder;

            if (builder == null)
            {
                throw new InvalidOperationException();
            }

            var argumentsCollection = sequence?.Properties["Properties"]?.Collection;

            if (argumentsCollection == null)
            {
                return;
            }

            foreach (var arg in args)
            {
                if (builder.Properties.Contains(arg.Name))
                {
                    throw new ArgumentException();
                }

                // Each argument is added in its own editing scope and completed separately.
                using (var editingScope = sequence.BeginEdit())
                {
                    argumentsCollection.Add(arg.ToArgument());
                    editingScope.Complete();
                }
            }

            // Runs only when every argument was added without an exception.
            modelItem.RefreshArgumentsPanel();
        }

        /// <summary>
        /// Unlike AddArguments, this skips names that already exist instead of throwing. Because
        /// each check runs against the collection as it grows, a name repeated in the input is
        /// added once.
        /// </summary>
        public static void AddVariables(ModelItem modelItem, IEnumerable<InternalPlaceholder> variablesToAdd)
        {
            var vars = variablesToAdd.ToList();
            if (!vars.Any())
            {
                return;
            }
            var varCollection = UiPath.UIAutomationNext.Activities.Design.Extensions.ModelItemExtensions.GetScopeVariableCollection(modelItem);

            if (varCollection == null)
            {
                return;
            }

            foreach (var variable in vars)
            {
                if (varCollection.All(x => (x.GetCurrentValue() as System.Activities.Variable)?.Name != variable.Name))
                {
                    varCollection.Add(variable.ToVariable());
                }
            }
        }
    }
}
