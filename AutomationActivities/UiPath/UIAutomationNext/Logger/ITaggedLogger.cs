using System.Runtime.CompilerServices;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// A logger whose messages carry its tag. Each level is null while that level is disabled.
    /// </summary>
    internal interface ITaggedLogger : IBaseLogger
    {
        LogWriter Error { get; }
        LogWriter Warning { get; }
        LogWriter Info { get; }
        LogWriter Debug { get; }
        LogWriter Verbose { get; }

        IPerformanceLogger GetPerformanceLogger([CallerMemberName] string name = "");
    }
}
