namespace UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners
{
    /// <summary>
    /// The answer of an object repository design operation.
    /// </summary>
    internal class ObjectRepositoryDesignResponse
    {
    }
}
