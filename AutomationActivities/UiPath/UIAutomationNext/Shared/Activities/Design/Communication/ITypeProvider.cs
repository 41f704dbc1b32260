using System;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication
{
    // type serialization support
    internal interface ITypeProvider
    {
        /// <summary>
        /// Find exception type from its name.
        /// </summary>
        Type GetExceptionType(string exceptionType);
        /// <summary>
        /// Obtain type name from type.
        /// </summary>
        string GetTypeName(Type type);
        /// <summary>
        /// Counterpart of GetTypeName: it takes a type name string and returns a Type.
        /// </summary>
        Type FromTypeName(string typeName);
    }
}
