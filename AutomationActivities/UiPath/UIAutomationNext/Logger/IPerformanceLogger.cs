namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Measures one operation and the steps inside it, writing their durations at debug level.
    /// </summary>
    internal interface IPerformanceLogger : ITaggedLogger
    {
        long ElapsedMilliseconds { get; }

        void Start();
        void StepStart(string step = null);
        void StepEnd(string step = null, string details = null);
    }
}
