using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{

    /// <summary>
    /// Description for a text box control to use in an activity designer for text editing
    /// </summary>
    public class TextBoxDescription: EditorDescriptionBase<string>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the text box has one or multiple lines
        /// </summary>
        public bool IsMultiLine { get; set; }
    }
}
