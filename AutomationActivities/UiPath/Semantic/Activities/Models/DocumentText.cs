/*
 * Holds a document's plain text alongside a formatted version; the one-argument constructor uses
 * the same string for both.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal class DocumentText
    {
        public DocumentText(string text) : this(text, text)
        {
        }

        public DocumentText(string text, string textWithFormatting)
        {
            Text = text;
            TextWithFormatting = textWithFormatting;
        }

        public string Text { get; }

        public string TextWithFormatting { get; }
    }
}
