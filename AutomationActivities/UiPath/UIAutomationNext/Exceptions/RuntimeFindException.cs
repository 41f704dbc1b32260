using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The search for the target failed at run time; the message tells what was searched for and
    /// what came closest.
    /// </summary>
    [Serializable]
    public class RuntimeFindException : UiAutomationException
    {
        public RuntimeFindException(string message)
            : base(message)
        {
        }
    }
}
