/*
 * An automation exception whose message is the UINodeUninitializedElement resource text, read when
 * the exception is created. It carries no other data.
 */
using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    [Serializable]
    public class UINodeUninitializedElementException : UiAutomationException
    {
        public UINodeUninitializedElementException()
            : base(Properties.UiPath_UIAutomationNext.UINodeUninitializedElement)
        {
        }
    }
}
