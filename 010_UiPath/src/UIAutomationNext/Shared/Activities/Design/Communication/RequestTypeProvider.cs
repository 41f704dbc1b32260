using System;
using System.Linq;
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication
{
    /// <summary>
    /// Names message types by their RequestType attribute, and finds the message type of a name
    /// among the messages of this assembly.
    /// </summary>
    internal class RequestTypeProvider : ITypeProvider
    {
        public static RequestTypeProvider Instance { get; } = new RequestTypeProvider();

        private readonly Lazy<Type[]> _messageTypes = new Lazy<Type[]>(() =>
            GetLoadableTypes(typeof(RequestTypeProvider).Assembly)
                .Where(IsMessageType)
                .ToArray());

        /// <summary>
        /// A name that no loaded assembly declares gives a plain Exception.
        /// </summary>
        public Type GetExceptionType(string exceptionType)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(exceptionType, false))
                .FirstOrDefault(t => t != null);
            return type != null && typeof(Exception).IsAssignableFrom(type) ? type : typeof(Exception);
        }

        public string GetTypeName(Type type) => RequestTypeCache.GetMessageType(type);

        /// <summary>
        /// The types of the assembly that load; one whose references are missing is left out.
        /// </summary>
        private static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

        /// <summary>
        /// A type that cannot be loaded, for a base type or attribute whose assembly is missing, is
        /// no message.
        /// </summary>
        private static bool IsMessageType(Type type)
        {
            try
            {
                return typeof(IBaseMessage).IsAssignableFrom(type) && type.GetCustomAttribute<RequestTypeAttribute>() != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        public Type FromTypeName(string typeName) =>
            string.IsNullOrWhiteSpace(typeName) ? null : _messageTypes.Value.FirstOrDefault(t => GetTypeName(t) == typeName);
    }
}
