/*
 * Key/value pair found by detection, with its bounds, page, raw source elements and date
 * formatting data. RawValue falls back to Value until it is set explicitly, and only then is it
 * written to JSON through the ShouldSerializeRawValue convention. Clone builds a fresh element,
 * copying or overriding selected fields.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationCore;

namespace UiPath.Semantic.Activities.Models;

[DebuggerDisplay("Key={Key}, Value={Value}, Area={Bounds}")]
internal class SchemaElement : ISchemaElement, ICloneableByKey<ISchemaElement>
{
    private readonly string _rawValue;
    /// <summary>
    /// Becomes true once RawValue is initialized, even to null; it drives both the getter fallback
    /// and serialization.
    /// </summary>
    private readonly bool _hasRawValue = false;

    public SchemaElement()
    {
    }

    /// <summary>
    /// Starts with an empty-string value and a RawKey equal to the key.
    /// </summary>
    public SchemaElement(string key)
    {
        Key = key;
        RawKey = Key;
        Value = string.Empty;
    }

    public string Key { get; init; }

    public string Value { get; init; }

    public string[] Values { get; init; }

    public string RawKey { get; set; }

    public string RawValue
    {
        get => _hasRawValue ? _rawValue : Value;
        init
        {
            _hasRawValue = true;
            _rawValue = value;
        }
    }

    public string Transformation { get; init; }

    public Rectangle Bounds { get; init; }

    public Rectangle KeyBounds { get; set; }

    public int PageIndex { get; set; }

    public IRawElement RawLabel { get; init; }

    public virtual IRawElement RawElement { get; init; }

    public string DateFormat { get; set; }

    public int ReadingOrder { get; init; }

    [JsonIgnore]
    public string ErrorMessage { get; init; }

    [JsonIgnore]
    public string[] PossibleDateFormats { get; set; }

    [JsonIgnore]
    public int Index { get; set; }

    [JsonIgnore]
    public bool HasError => !string.IsNullOrEmpty(ErrorMessage);

    public bool ShouldSerializeRawValue() => _hasRawValue;

    public ISchemaElement CloneByKey(string key) => Clone(key);

    /// <summary>
    /// A null Optional keeps the current value, while a given one replaces it, null included.
    /// Reading RawValue through the getter marks the clone as having a raw value, so the clone
    /// serializes RawValue even when the source didn't. RawKey is copied from the source,
    /// overriding the new key the constructor set.
    /// </summary>
    public virtual ISchemaElement Clone(
        string key = null,
        Optional<string> value = null,
        Optional<string> transformation = null,
        Optional<string> dateFormat = null,
        Optional<string> rawValue = null)
    {
        var newSchemaElement = new SchemaElement(key ?? Key)
        {
            Value = value is null ? Value : value.Value,
            RawValue = rawValue is null ? RawValue : rawValue.Value,
            Transformation = transformation is null ? Transformation : transformation.Value,
            DateFormat = dateFormat is null ? DateFormat : dateFormat.Value,
            Bounds = Bounds,
            RawElement = RawElement,
            RawLabel = RawLabel,
            PossibleDateFormats = PossibleDateFormats,
            RawKey = RawKey,
            KeyBounds = KeyBounds,
            PageIndex = PageIndex,
            ReadingOrder = ReadingOrder,
            Index = Index,
            ErrorMessage = ErrorMessage
        };

        return newSchemaElement;
    }

    public static SchemaElement KeyOnly(string key)
    {
        return new SchemaElement(key);
    }

    public static SchemaElement KeyValue(string key, string value)
    {
        return new SchemaElement(key) { Value = value };
    }
}
