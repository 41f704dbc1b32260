namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Who runs an operation and in which job, as its operation context reports it to the
    /// services.
    /// </summary>
    internal class OperationContextParameters
    {
        public string Consumer { get; set; }

        public string SessionId { get; set; }

        public string JobId { get; set; }

        public string ProcessName { get; set; }

        public string FolderId { get; set; }

        public string TargetFramework { get; set; }

        public string InitiatedBy { get; set; }
    }
}
