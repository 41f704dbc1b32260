namespace UiPath.UIAutomationNext.API.Models
{
    /// <summary>
    /// Base of the payloads sent to the automation client; the Guid pairs a request with its reply.
    /// </summary>
    public abstract class BaseRequestPayload
    {
        public string Guid { get; set; }
    }
}
