namespace UiPath.UIAutomationNext.API.Models
{
    /// <summary>
    /// A reply from the automation client to a request sent earlier; the Guid is the request's own
    /// (BaseRequestPayload.Guid), so that the reply reaches the handler registered for it.
    /// </summary>
    public interface IReplyRequest
    {
        string Guid { get; }
    }
}
