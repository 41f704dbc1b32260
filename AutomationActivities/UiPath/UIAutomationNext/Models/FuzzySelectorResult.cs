using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A fuzzy selector whose text check reads the element's text by the given method.
    /// </summary>
    public class FuzzySelectorResult
    {
        public FuzzySelectorResult(string selector, GetTextMethod textMethod, string text)
        {
            Selector = selector;
            TextMethod = textMethod;
            Text = text;
        }

        public string Selector { get; }

        public GetTextMethod TextMethod { get; }

        public string Text { get; }
    }
}
