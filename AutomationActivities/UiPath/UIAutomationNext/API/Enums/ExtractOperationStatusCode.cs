namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// How an extraction ended.
    /// </summary>
    public enum ExtractOperationStatusCode
    {
        /// <summary>
        /// Succeeded is zero, so an unset status reads as success.
        /// </summary>
        Succeeded,
        Failed,
        Canceled,
        InvalidInput,
        InvalidRange,
        NotSupported,
        PrerequisitesNotMet,
        SchemaDetectionFailed,
        ExtractionFailed
    }
}
