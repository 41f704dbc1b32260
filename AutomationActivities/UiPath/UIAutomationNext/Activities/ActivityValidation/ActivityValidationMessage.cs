using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

/// <summary>
/// One finding of a validator: its text, its severity and the property it is about, if any.
/// </summary>
internal class ActivityValidationMessage
{
    private ActivityValidationMessage(ActivityValidationType type, string message, string propertyName)
    {
        Type = type;
        Message = message;
        PropertyName = propertyName;
    }

    public ActivityValidationType Type { get; }

    public string Message { get; }

    public string PropertyName { get; }

    public static ActivityValidationMessage Error(string message, string propertyName = null) =>
        new(ActivityValidationType.Error, message, propertyName);

    public static ActivityValidationMessage Warning(string message, string propertyName = null) =>
        new(ActivityValidationType.Warning, message, propertyName);

    /// <summary>
    /// An error that names the localized field that must be set, attached to the property behind it.
    /// </summary>
    public static ActivityValidationMessage MissingRequiredFieldError(string fieldDisplayName, string propertyName) =>
        Error(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, fieldDisplayName), propertyName);
}
