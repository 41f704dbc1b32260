using System;
using System.Activities;
using System.Activities.Expressions;
using Microsoft.CSharp.Activities;
using Microsoft.VisualBasic.Activities;

namespace UiPath.Shared.Activities.Services
{
    /// <summary>
    /// Builds activity arguments, as expressions in the project's language or as literals.
    /// </summary>
    public static class ArgumentFactoryHelper
    {
        public static Language ProjectLanguage { get; private set; } = Language.VB;

        /// <summary>
        /// Takes the language number the design host reports; an unknown number keeps Visual Basic.
        /// </summary>
        public static void SetProjectLanguage(int language)
        {
            ProjectLanguage = Enum.IsDefined(typeof(Language), language) ? (Language)language : Language.VB;
        }

        /// <summary>
        /// The open generic type of an expression in the project's language.
        /// </summary>
        public static Type GetTypeOfValue()
        {
            return ProjectLanguage == Language.CSharp ? typeof(CSharpValue<>) : typeof(VisualBasicValue<>);
        }

        /// <summary>
        /// An argument whose value is the given expression text, in the project's language.
        /// </summary>
        public static InArgument<T> CreateValueArgument<T>(string expressionText)
        {
            if (ProjectLanguage == Language.CSharp)
                return new InArgument<T>(new CSharpValue<T>(expressionText));

            return new InArgument<T>(new VisualBasicValue<T>(expressionText));
        }

        public static InArgument<T> CreateLiteralArgument<T>(T value)
        {
            return new InArgument<T>(new Literal<T>(value));
        }

        /// <summary>
        /// A literal argument of the value's own run-time type, for values known only as object.
        /// </summary>
        public static Argument CreateLiteralWithReflection(object value)
        {
            var type = value.GetType();
            var literal = Activator.CreateInstance(typeof(Literal<>).MakeGenericType(type), value);
            return (Argument)Activator.CreateInstance(typeof(InArgument<>).MakeGenericType(type), literal);
        }
    }
}
