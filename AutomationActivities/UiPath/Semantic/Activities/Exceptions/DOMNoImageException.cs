using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions
{
    /// <summary>
    /// Computer vision was to find elements on the page, and no image of it was given.
    /// </summary>
    [Serializable]
    public class DOMNoImageException : SemaException
    {
        public DOMNoImageException()
            : base(UiPath_UIAutomationNext.NoImages) { }
    }
}
