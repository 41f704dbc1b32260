namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

/// <summary>
/// The answer to a request of the web editor to add or change a variable: whether it was done, and
/// the message to show when it was not.
/// </summary>
internal record ProcessVariableDto
{
    public bool IsSuccess { get; init; }

    public string ErrorMessage { get; init; }

    public static ProcessVariableDto Success() => new() { IsSuccess = true };

    public static ProcessVariableDto Fail(string errorMessage) => new() { ErrorMessage = errorMessage };
}
