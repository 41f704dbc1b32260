using System;

namespace UiPath.Studio.Api.Controls.Base
{
    /// <summary>
    /// Common definitions for a control used in an activity designer for input of a value
    /// </summary>
    /// <typeparam name="T">Type of the value</typeparam>
    public class InputControlDescriptionBase<T> : ControlDescriptionBase
    {
        /// <summary>
        /// Gets or sets the displayed default value for an input control
        /// </summary>
        public T DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can edit the displayed value or not
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the function to get the string representation of a value
        /// </summary>
        public Func<T, string> GetDisplayValue { get; set; } = possibleValue => possibleValue?.ToString();
    }
}
