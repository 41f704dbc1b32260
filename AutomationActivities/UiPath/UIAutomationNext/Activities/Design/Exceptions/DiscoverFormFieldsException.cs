/*
 * Serializable exception for form-field discovery failures, passing only a message to its base.
 */
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Design.Exceptions;

[Serializable]
public class DiscoverFormFieldsException : UiAutomationException
{
    public DiscoverFormFieldsException(string message) : base(message)
    {
    }
}
