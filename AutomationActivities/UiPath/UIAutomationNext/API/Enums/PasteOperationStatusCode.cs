namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// How a paste ended.
    /// </summary>
    public enum PasteOperationStatusCode
    {
        /// <summary>
        /// Success is zero, so an unset status reads as success.
        /// </summary>
        Success,
        Failed,
        /// <summary>
        /// This is spelled Cancelled here, but Canceled in the other status codes.
        /// </summary>
        Cancelled,
        Unexpected,
        Exception,
        InvalidInput,
        InvalidRange,
        InvalidSource,
        UserConsumptionLimitExceeded,
        PrerequisitesNotMet,
        DetectionFailed,
        ExecutionFailed,
        MatchingFailed,
        ApplicationValidationFailed
    }
}
