/*
 * A Newtonsoft converter that stores a PopupTargetInfo as an object with a "Type" discriminator,
 * the derived class's simple name, and a "Value" holding the object itself. On reading, it picks
 * the derived class by that name and deserializes "Value" into it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

class PopupTargetInfoConverter : JsonConverter
{
    private const string TypeName = "Type";
    private const string ValueName = "Value";

    /// <summary>
    /// These are the only types that can be read back. A discriminator naming any other class
    /// fails.
    /// </summary>
    private readonly Type[] _derivedTypes =
    [
        typeof(NativePopupTargetInfo),
        typeof(PagePopupTargetInfo)
    ];

    /// <summary>
    /// The converter matches only the exact base type. Because of that, the derived value nested
    /// under "Value" is written by the normal serializer and not by this converter again.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(PopupTargetInfo);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var jo = JObject.Load(reader);

        // A missing "Type" property throws instead of guessing a type.
        var typeName = jo[TypeName]?.Value<string>() 
                       ?? throw new JsonSerializationException("Missing discriminator property 'Type' for deserialization.");

        var derivedType = _derivedTypes.FirstOrDefault(t => typeName == t.Name) 
                          ?? throw new JsonSerializationException("Unknown derived type: " + typeName);

        // A missing "Value" property yields null rather than an error.
        return jo[ValueName]?.ToObject(derivedType);
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        writer.WriteStartObject();
        writer.WritePropertyName(TypeName);
        writer.WriteValue(value?.GetType().Name);
        writer.WritePropertyName(ValueName);
        // Writes the full derived object, for example
        // {"Type":"PagePopupTargetInfo","Value":{...}}.
        serializer.Serialize(writer, value);
        writer.WriteEndObject();
    }
}
