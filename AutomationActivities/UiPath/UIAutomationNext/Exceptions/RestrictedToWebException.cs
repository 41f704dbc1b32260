using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The activity named in the message works only with web elements, and a non-web one was picked.
    /// </summary>
    [Serializable]
    public class RestrictedToWebException : UiAutomationException
    {
        public RestrictedToWebException(string activityName)
            : base(activityName)
        {
        }
    }
}
