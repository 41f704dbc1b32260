using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// Ends an activity without a result and without failing it, as when the user chooses to skip
    /// it when asked at run time.
    /// </summary>
    [Serializable]
    public class SkipActivityException : Exception
    {
    }
}
