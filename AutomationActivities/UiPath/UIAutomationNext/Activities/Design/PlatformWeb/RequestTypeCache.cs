/*
 * Maps types to the message type string from their RequestType attribute, and back, caching both
 * directions in static dictionaries. The reverse map knows only types already passed to
 * GetMessageType, so GetType returns null for any other type.
 */
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
internal static class RequestTypeCache
{
    private static readonly Dictionary<Type, string> s_requestTypeCache = [];
    private static readonly Dictionary<string, Type> s_typeRequestCache = [];

    /// <summary>
    /// Gets the message type from a request or response.
    /// </summary>
    /// <typeparam name="TRequest">The request type.</typeparam>
    /// <returns>The message type.</returns>
    public static string GetMessageType<TRequest>() => GetMessageType(typeof(TRequest));

    public static string GetMessageType(Type requestType)
    {
        if (s_requestTypeCache.TryGetValue(requestType, out var messageType)) 
            return messageType;

        var requestTypeAttribute = requestType.GetCustomAttribute<RequestTypeAttribute>();
        messageType = requestTypeAttribute?.Type;

        // Types with no attribute or a blank value are not cached, so reflection runs again on
        // every call for them.
        if (string.IsNullOrWhiteSpace(messageType))
            return messageType;

        s_requestTypeCache.Add(requestType, messageType);
        // The indexer lets a later type with the same string replace the earlier one in the
        // reverse map.
        s_typeRequestCache[messageType] = requestType;
        return messageType;
    }

    public static Type? GetType(string messageType)
    {
        if (s_typeRequestCache.TryGetValue(messageType, out var type))
            return type;

        return null;
    }
}
