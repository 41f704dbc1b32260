using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UiPath.UIAutomationCore.UiExplorer;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using Scope = System.Activities.Presentation.Model.ModelItemExtensions;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// The variables and arguments in scope of an activity of the designer's model; the variables it
    /// adds go into the nearest scope that holds variables.
    /// </summary>
    internal class DesignVariablesProvider : IVariablesProvider
    {
        /// <summary>
        /// A valid name starts with an ASCII letter or underscore and goes on with ASCII letters,
        /// digits or underscores: "_a1" passes, "1a" and "a-b" fail.
        /// </summary>
        private static readonly Regex s_validName = new(@"^[A-Za-z_][A-Za-z0-9_]*$");

        private static readonly Type[] s_selectableTypes = { typeof(string), typeof(int) };

        private readonly ModelItem _modelItem;

        /// <summary>
        /// Null until first read, and set back to null after a rename so that the next read
        /// rebuilds it from the model.
        /// </summary>
        private Dictionary<string, VariableInfo> _cache;

        public DesignVariablesProvider(ModelItem modelItem)
        {
            _modelItem = modelItem;
        }

        /// <summary>
        /// The variables and arguments in scope by name, read once; an inner name hides an outer one
        /// and a variable hides an argument.
        /// </summary>
        protected Dictionary<string, VariableInfo> Cache => _cache ??= ReadScope();

        public IEnumerable<VariableInfo> Variables => Cache.Values.Where(v => v.VariableType == VariableType.Variable);

        public IEnumerable<VariableInfo> Arguments => Cache.Values.Where(v => v.VariableType != VariableType.Variable);

        public IEnumerable<VariableInfo> GetSelectableVariables() => Cache.Values.Where(v => s_selectableTypes.Contains(v.Type));

        /// <summary>
        /// A null name is looked up as the empty string, because the dictionary throws on a null
        /// key.
        /// </summary>
        public bool TryGetVariable(string name, out VariableInfo variable) => Cache.TryGetValue(name ?? string.Empty, out variable);

        public bool TryGetDefaultVariableValueAsObject(string name, out object value)
        {
            value = TryGetVariable(name, out var variable) ? variable.DefaultValue : null;
            // The result tells whether the name is in scope, even when its default value is null.
            return variable != null;
        }

        public bool IsValidVariableName(string name) => name != null && s_validName.IsMatch(name);

        public void AddVariable(VariableInfo variable) => AddVariables(new[] { variable });

        /// <summary>
        /// Adds the variables whose names are not in scope yet.
        /// </summary>
        public void AddVariables(IEnumerable<VariableInfo> variables)
        {
            // Without a scope that holds variables, nothing is added and the cache is left as it
            // is.
            var collection = Scope.GetScopeVariableCollection(_modelItem);
            if (collection == null)
                return;

            foreach (var variable in variables ?? Enumerable.Empty<VariableInfo>())
            {
                // A name already in scope is skipped, whether it belongs to a variable or an
                // argument, so the first one added wins.
                if (Cache.ContainsKey(variable.Name))
                    continue;

                collection.Add(ToVariable(variable));
                // The cache is updated in place, so a later item in the same batch with the same
                // name is skipped without rereading the scope.
                Cache[variable.Name] = variable;
            }
        }

        public void AddOrUpdate(IEnumerable<VariableInfo> variables)
        {
            // Read into a list once, because it is enumerated twice. Names in scope get their
            // defaults updated first, and AddVariables then skips them.
            var list = (variables ?? Enumerable.Empty<VariableInfo>()).ToList();
            foreach (var variable in list.Where(v => Cache.ContainsKey(v.Name)))
                UpdateVariableDefaultValue(variable.Name, variable.DefaultValue);
            AddVariables(list);
        }

        public void UpdateVariableName(string name, string newName)
        {
            var item = FindVariableItem(name);
            if (item == null)
                return;

            item.Properties[nameof(Variable.Name)].SetValue(newName);
            // The cache is keyed by the old name, so it is dropped rather than patched.
            _cache = null;
        }

        public void UpdateVariableDefaultValue(string name, object defaultValue)
        {
            var item = FindVariableItem(name);
            // Building the literal needs the type, so an unknown type, or a name not in the
            // nearest variable collection, changes nothing.
            if (item == null || !TryGetVariable(name, out var variable) || variable.Type == null)
                return;

            item.Properties[nameof(Variable.Default)].SetValue(InternalPlaceholder.Literal(variable.Type, defaultValue));
            // The cached entry is updated too, so it matches the model without a reread.
            variable.DefaultValue = defaultValue;
        }

        /// <summary>
        /// The model keeps every change as it is made, so nothing is left to save.
        /// </summary>
        public void SaveChanges(bool saveChanges)
        {
        }

        private Dictionary<string, VariableInfo> ReadScope()
        {
            var result = new Dictionary<string, VariableInfo>();
            if (_modelItem == null)
                return result;

            foreach (var variable in Scope.GetScopeVariables(_modelItem))
                result[variable.Name] = new VariableInfo(variable.Name, InternalPlaceholder.LiteralValue(variable.Default), variable.Type);

            foreach (var argument in Scope.GetScopeArguments(_modelItem))
            {
                // Names taken by a variable are skipped, so a variable hides an argument.
                // Arguments without a type are left out.
                if (result.ContainsKey(argument.Name) || argument.Type == null)
                    continue;

                // InArgument<string> is read as type string and kind InArgument. Any other generic
                // argument type is unwrapped the same way but reported as Argument. A non-generic
                // type is kept as it is.
                var isInArgument = argument.Type.IsGenericType && argument.Type.GetGenericTypeDefinition() == typeof(InArgument<>);
                var type = argument.Type.IsGenericType ? argument.Type.GetGenericArguments()[0] : argument.Type;
                result[argument.Name] = new VariableInfo(argument.Name, InternalPlaceholder.LiteralValue((argument.Value as Argument)?.Expression), type,
                    isInArgument ? VariableType.InArgument : VariableType.Argument, argument);
            }

            return result;
        }

        private ModelItem FindVariableItem(string name)
        {
            return Scope.GetScopeVariableCollection(_modelItem)?
                .FirstOrDefault(v => (v.GetCurrentValue() as Variable)?.Name == name);
        }

        private static Variable ToVariable(VariableInfo info)
        {
            // A missing type falls back to string. A default is set only when one is given.
            var type = info.Type ?? typeof(string);
            var variable = Variable.Create(info.Name, type, VariableModifiers.None);
            if (info.DefaultValue != null)
                variable.Default = InternalPlaceholder.Literal(type, info.DefaultValue);
            return variable;
        }
    }
}
