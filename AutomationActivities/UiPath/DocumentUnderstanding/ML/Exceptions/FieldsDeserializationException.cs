using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace UiPath.DocumentUnderstanding.ML.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class FieldsDeserializationException : Exception
{
    public FieldsDeserializationException()
    {
    }

    public FieldsDeserializationException(string message) : base(message)
    {
    }

    public FieldsDeserializationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Restores the two field properties written by GetObjectData, so the keys "FieldId" and
    /// "FieldType" must stay the same in both methods.
    /// </summary>
    protected FieldsDeserializationException(
        SerializationInfo info,
        StreamingContext context) : base(info, context)
    {
        FieldId = info.GetString("FieldId");
        FieldType = info.GetString("FieldType");
    }
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        if (info == null)
            throw new ArgumentNullException("info");

        // Property values are added before the base data so that the base exception state is
        // stored together with them in the same info.
        info.AddValue("FieldId", FieldId);
        info.AddValue("FieldType", FieldType);

        base.GetObjectData(info, context);
    }

    public string FieldId { get; set; }

    public string FieldType { get; set; }
}
