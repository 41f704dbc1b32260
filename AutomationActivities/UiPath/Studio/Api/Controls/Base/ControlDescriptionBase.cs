namespace UiPath.Studio.Api.Controls.Base
{
    /// <summary>
    /// Common definitions for a control used in an activity designer
    /// </summary>
    public class ControlDescriptionBase
    {
        /// <summary>
        /// Gets or sets the displayed text of a control
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the displayed tooltip of a control
        /// </summary>
        public string Tooltip { get; set; }
    }
}
