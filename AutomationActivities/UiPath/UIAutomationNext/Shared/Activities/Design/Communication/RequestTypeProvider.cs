using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

/// <summary>
/// Names the shared messages by their <see cref="RequestTypeAttribute"/>, and finds them again by
/// that name once <see cref="FillCache"/> has read their assembly.
/// </summary>
internal class RequestTypeProvider : ITypeProvider
{
    private readonly ConcurrentDictionary<string, Type> _types = new();

    public static RequestTypeProvider Instance { get; } = new();

    /// <summary>
    /// Caches every message of the assembly that carries a request type name.
    /// </summary>
    public void FillCache(Assembly assembly)
    {
        foreach (var type in assembly.GetTypes().Where(typeof(IBaseMessage).IsAssignableFrom))
        {
            if (type.GetCustomAttribute<RequestTypeAttribute>()?.Type is { Length: > 0 } name)
            {
                _types[name] = type;
            }
        }
    }

    /// <summary>
    /// The request type name of the message, or its full name when it carries none.
    /// </summary>
    public string GetTypeName(Type type) => type.GetCustomAttribute<RequestTypeAttribute>()?.Type ?? type.FullName;

    public Type FromTypeName(string typeName) =>
        typeName != null && _types.TryGetValue(typeName, out var type) ? type : null;

    /// <summary>
    /// The exception type of that full name; null when the name is no exception's.
    /// </summary>
    public Type GetExceptionType(string exceptionType) =>
        Type.GetType(exceptionType) is { } type && typeof(Exception).IsAssignableFrom(type) ? type : null;
}
