/*
 * Immutable pairing of an indication, the schema detected for it, whether it was confirmed, and
 * any exception. Instances come only from From, since the constructor is private.
 */
using System;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaContext : ISchemaContext
{
    private SchemaContext(IndicateElementData indicateData, Schema schema, bool isConfirmed = false, Exception exception = null)
    {
        IndicateData = indicateData;
        Schema = schema;
        Exception = exception;
        IsConfirmed = isConfirmed;
    }

    public IndicateElementData IndicateData { get; }

    public Schema Schema { get; }

    public bool IsConfirmed { get; }

    public Exception Exception { get; }

    /// <summary>
    /// Reads through Schema, so a null Schema throws here.
    /// </summary>
    public DetectionTypeData DetectionTypeData => Schema.DetectionTypeData;

    public static ISchemaContext From(IndicateElementData indicateData, Schema schema, bool isConfirmed = false, Exception exception = null)
        => new SchemaContext(indicateData, schema, isConfirmed, exception);
}
