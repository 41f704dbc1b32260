using System.Reflection;

using Newtonsoft.Json;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Collection;

/// <summary>
///     Implements the <see href="https://github.com/JamesNK/Newtonsoft.Json">Newtonsoft.Json</see>
///     serializer interface (<see href="https://www.newtonsoft.com/json/help/html/T_Newtonsoft_Json_JsonConverter.htm">
///         <see cref="JsonConverter" />
///     </see>
///     ) that allows serializing/deserializing <see cref="TypedBagContainer" /> instances.
/// </summary>
internal class JsonTypedBagConverter : JsonConverter<TypedBagContainer>
{
    /// <summary>
    ///     Controls what entries from typed bag should be skipped when serializing (types not <see cref="TypedBagJsonSerializedAttribute"/> decorated).
    /// </summary>
    private readonly JsonTypedBagConverterTypeHandling _typeHandling;

    /// <summary>
    /// Defaults to writing only entries whose value type carries TypedBagJsonSerializedAttribute;
    /// the same setting picks how type names are resolved on read, so writer and reader must use
    /// the same mode.
    /// </summary>
    public JsonTypedBagConverter() : this(JsonTypedBagConverterTypeHandling.OnlyDecorated)
    {
    }

    public JsonTypedBagConverter(JsonTypedBagConverterTypeHandling typeHandling)
    {
        _typeHandling = typeHandling;
    }

    public override TypedBagContainer ReadJson(JsonReader reader, Type objectType, TypedBagContainer existingValue,
                                               bool hasExistingValue, JsonSerializer serializer)
    {
        // Entries are added into a passed-in container instead of replacing it, so keys already
        // present survive unless the JSON overwrites them.
        existingValue ??= new TypedBagContainer();
        // Consumes tokens until the closing bracket of the array written by WriteJson; anything
        // that is not an object start is skipped, so an empty array yields an unchanged or new
        // container.
        while (reader.Read() && reader.TokenType != JsonToken.EndArray)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                ReadBagEntry(reader, existingValue, serializer);
            }
        }

        return existingValue;
    }

    public override void WriteJson(JsonWriter writer, TypedBagContainer? value, JsonSerializer serializer)
    {
        writer.WriteStartArray();
        // A null value throws here; callers must not pass a null container.
        foreach (var autoKeyValuePair in value!)
        {
            var typedBagEntry = autoKeyValuePair.Value;
            // In All mode the assembly-qualified name is written so Type.GetType can load it back;
            // in OnlyDecorated mode a short attribute name is written instead.
            var typeName = typedBagEntry.ValueType.AssemblyQualifiedName;
            if (_typeHandling == JsonTypedBagConverterTypeHandling.OnlyDecorated)
            {
                var customTypeAttribute = typedBagEntry.ValueType.GetCustomAttribute<TypedBagJsonSerializedAttribute>();
                // Undecorated types are silently dropped from output, and matching uses the exact
                // value type, so a decorated base type does not cover a derived one.
                if (customTypeAttribute == null)
                    continue;
                typeName = customTypeAttribute.TypeName ?? typedBagEntry.ValueType.Name;
            }
            writer.WriteStartObject();
            writer.WritePropertyName("Key");
            writer.WriteValue(autoKeyValuePair.Key);

            writer.WritePropertyName("Type");
            writer.WriteValue(typeName);

            writer.WritePropertyName(nameof(TypedBagEntry.Value));
            // The value is written through the outer serializer so its settings and converters
            // apply to nested values.
            serializer.Serialize(writer, typedBagEntry.GetValue());
            writer.WriteEndObject();
        }

        writer.WriteEndArray();
    }

    /// <summary>
    /// Reads one object's Key, Type and Value properties, then stores the entry; an entry with
    /// unresolved type or blank key is dropped.
    /// </summary>
    private void ReadBagEntry(JsonReader reader, TypedBagContainer existingValue, JsonSerializer serializer)
    {
        Type? valueType = null;
        object? value = null;
        var key = string.Empty;
        while (reader.Read())
        {
            if (reader.TokenType == JsonToken.EndObject)
                break;

            if (reader.TokenType != JsonToken.PropertyName)
                continue;

            var propertyName = reader.Value?.ToString();
            switch (propertyName)
            {
                case "Key":
                    reader.Read();
                    key = reader.Value?.ToString()!;
                    break;
                case "Type":
                    // Advances to the property's value token before reading it.
                    reader.Read();
                    var typeName = reader.Value?.ToString();
                    // A blank type name leaves valueType null, which later drops the whole entry.
                    if (string.IsNullOrWhiteSpace(typeName))
                        continue;
                    valueType = _typeHandling switch
                                {
                                    JsonTypedBagConverterTypeHandling.All             => Type.GetType(typeName),
                                    JsonTypedBagConverterTypeHandling.OnlyDecorated   => TypedBagJsonSerializedAttribute.GetTypeByName(typeName),
                                    _                                                 => throw new ArgumentOutOfRangeException()
                                };
                    if (valueType == null)
                    {
                        Log.Instance.Write(LogLevel.Warn, $"[{nameof(JsonTypedBagConverter)}] Type corresponding to '{typeName}' not found.");
                    }
                    break;

                // type must be read before value,
                // json should be formatted with type coming before value,
                // otherwise value will be deserialized as JObject and later 
                // re-serialized and subsequently cast erroneously
                case nameof(TypedBagEntry.Value):
                    // Without a known type the value cannot be typed, so it is stepped over; a
                    // nested object or array is skipped whole, up to its matching end token.
                    if (valueType == null)
                    {
                        reader.Read();
                        reader.Skip();
                        break;
                    }
                    reader.Read();
                    value = serializer.Deserialize(reader, valueType);
                    break;
                // Unknown properties are stepped over; only their first token is read.
                default:
                    reader.Read();
                    break;
            }
        }

        if (valueType == null || string.IsNullOrWhiteSpace(key))
            return;

        // Calls Set<T> with the resolved type so the entry keeps that type rather than object;
        // replace is true, so a duplicate key takes the last value.
        TypedBagContainer.GetGenericSetMethod(valueType)?.Invoke(existingValue, [key, value, true]);
    }
}
