namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How an application cache gets its computer vision result: the one it keeps, or a new one.
    /// </summary>
    internal enum CvRefreshType
    {
        /// <summary>The kept result, analysed now when there is none.</summary>
        Init,

        /// <summary>A new analysis of the current screenshot, which may reuse the server's cache.</summary>
        RefreshAsync,

        /// <summary>A new analysis of the current screenshot, without the server's cache.</summary>
        DoNotCheckCache,

        /// <summary>The kept result, waiting for an analysis that runs; analysed now when there is none.</summary>
        ReloadCachedResult,
    }
}
