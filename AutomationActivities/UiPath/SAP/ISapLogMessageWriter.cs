namespace UiPath.SAP
{
    /// <summary>
    /// Writes one SAP log message to its destination; false when it was not written and may be retried.
    /// </summary>
    internal interface ISapLogMessageWriter
    {
        bool Write(string logMessage);
    }
}
