using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Extensions;

internal static class FieldValidationResultCodeExtensions
{
    public static bool IsInvalid(this FieldValidationResultCode result)
    {
        // Any code other than Valid or Unvalidated is invalid, so a value that has not been validated
        // is not a failure.
        return !(result == FieldValidationResultCode.Valid || result == FieldValidationResultCode.Unvalidated);
    }
}
