using System;

namespace UiPath.Studio.Api.Controls.Base
{
    /// <summary>
    /// Common definitions for a control used in an activity designer for editing a value
    /// </summary>
    public class EditorDescriptionBase<T>: InputControlDescriptionBase<T>
    {
        /// <summary>
        /// Gets or sets the function used for validation of the typed value. if returns string.Empty the validation succeeded, otherwise the resulted message will be displayed as error.
        /// </summary>
        public Func<T, string> Validate { get; set; } = _ => string.Empty;

        /// <summary>
        /// Gets or sets the displayed hint tooltip for the user editable part of a control
        /// </summary>
        public string ValueHint { get; set; }
    }
}
