using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models;

internal class CreateElementResponse : ICreateElementResponse
{
    /// <summary>
    /// Private, so responses come only from the two factories. Each sets one of the values and
    /// leaves the other null.
    /// </summary>
    private CreateElementResponse(ITargetDescriptorElement created, string errorMessage)
    {
        Created = created;
        ErrorMessage = errorMessage;
    }

    public ITargetDescriptorElement Created { get; }

    public string ErrorMessage { get; }

    public static CreateElementResponse FromElement(ITargetDescriptorElement created) => new(created, null);

    public static CreateElementResponse FromError(string errorMessage) => new(null, errorMessage);
}
