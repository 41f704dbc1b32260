namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Members take implicit values from 0, so an unset reason reads as None.
    /// </summary>
    public enum DataCollectionClientDisabledReason
    {
        None,
        Unknown,
        TooManyExceptions,
        ClientUnsupported,
        UnexpectedError,
    }
}
