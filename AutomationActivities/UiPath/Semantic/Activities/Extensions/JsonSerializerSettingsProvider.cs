using System;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Extensions;

/// <summary>
/// The serializer settings of a schema type, made once per type. Type names are written where a
/// member's declared type is not its value's type, as for the raw elements kept behind an interface.
/// </summary>
internal static class JsonSerializerSettingsProvider
{
    private static readonly ConcurrentDictionary<Type, JsonSerializerSettings> s_settings = new ConcurrentDictionary<Type, JsonSerializerSettings>();

    public static JsonSerializerSettings GetSerializerSettings(Type type) =>
        s_settings.GetOrAdd(type, _ => new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
}
