using System;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// A field failed its execution or its validation; the message is the code's localized
/// description for the field's target.
/// </summary>
[Serializable]
internal class ExecutionValidationException : SemaException
{
    /// <summary>
    /// Each constructor sets only one of ResultCode and ValidationResultCode, and the other stays
    /// null.
    /// </summary>
    public ExecutionValidationException(string targetIdentifier, SemanticResultCode resultCode)
        : base(GetMessage(targetIdentifier, resultCode))
    {
        TargetIdentifier = targetIdentifier;
        ResultCode = resultCode;
    }

    public ExecutionValidationException(string targetIdentifier, FieldValidationResultCode validationResultCode)
        : base(GetMessage(targetIdentifier, validationResultCode))
    {
        TargetIdentifier = targetIdentifier;
        ValidationResultCode = validationResultCode;
    }

    public string TargetIdentifier { get; }

    public SemanticResultCode? ResultCode { get; }

    public FieldValidationResultCode? ValidationResultCode { get; }

    /// <summary>
    /// For example, "Email: " is followed by the code's description, or by its name, such as
    /// "ValueMismatch", when GetDescription gives null.
    /// </summary>
    private static string GetMessage(string targetIdentifier, Enum code) =>
        $"{targetIdentifier}: {code.GetDescription() ?? code.ToString()}";
}
