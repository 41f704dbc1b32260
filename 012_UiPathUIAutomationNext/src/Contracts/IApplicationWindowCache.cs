namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The windows of an attached application, kept between the activities of its card.
    /// </summary>
    internal interface IApplicationWindowCache
    {
    }
}
