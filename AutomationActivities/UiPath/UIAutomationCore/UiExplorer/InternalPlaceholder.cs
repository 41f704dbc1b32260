using System;
using System.Activities;
using System.Activities.Expressions;

namespace UiPath.UIAutomationCore.UiExplorer
{
    /// <summary>
    /// A variable or argument that a selector can name as a placeholder: its name, value and type name.
    /// </summary>
    public class InternalPlaceholder
    {
        public InternalPlaceholder(string name, object value, string type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        public string Name { get; }

        public object Value { get; set; }

        public string Type { get; }

        /// <summary>
        /// The placeholder of a workflow variable, with its literal default value if it has one.
        /// </summary>
        public static InternalPlaceholder FromVariable(Variable variable)
        {
            return variable == null ? null : new InternalPlaceholder(variable.Name, LiteralValue(variable.Default), variable.Type.Name);
        }

        /// <summary>
        /// The placeholder of a workflow argument; null for a property that is not an argument.
        /// </summary>
        public static InternalPlaceholder FromArgument(DynamicActivityProperty argument)
        {
            if (argument?.Type == null || !typeof(Argument).IsAssignableFrom(argument.Type) || !argument.Type.IsGenericType)
                return null;

            return new InternalPlaceholder(argument.Name, LiteralValue((argument.Value as Argument)?.Expression), argument.Type.GetGenericArguments()[0].Name);
        }

        public Variable ToVariable()
        {
            var type = ResolveType();
            var variable = Variable.Create(Name, type, VariableModifiers.None);
            variable.Default = Literal(type, Value);
            return variable;
        }

        public DynamicActivityProperty ToArgument()
        {
            var type = ResolveType();
            var argumentType = typeof(InArgument<>).MakeGenericType(type);
            return new DynamicActivityProperty
            {
                Name = Name,
                Type = argumentType,
                Value = Value == null ? null : Activator.CreateInstance(argumentType, Convert.ChangeType(Value, type)),
            };
        }

        /// <summary>
        /// The system type of the placeholder's type name; text when the name is unknown.
        /// </summary>
        private Type ResolveType()
        {
            return System.Type.GetType("System." + Type, false, true) ?? typeof(string);
        }

        /// <summary>
        /// The literal expression of the value, converted to the type; null without a value.
        /// </summary>
        internal static ActivityWithResult Literal(Type type, object value)
        {
            return value == null ? null : (ActivityWithResult)Activator.CreateInstance(typeof(Literal<>).MakeGenericType(type), Convert.ChangeType(value, type));
        }

        /// <summary>
        /// The value of a literal expression; null for any other expression.
        /// </summary>
        internal static object LiteralValue(object expression)
        {
            var type = expression?.GetType();
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Literal<>)
                ? type.GetProperty("Value").GetValue(expression)
                : null;
        }
    }
}
