using System.Collections.Generic;

namespace UiPath.Studio.Api.Controls.Base
{
    /// <summary>
    /// Common definitions for a control used in an activity designer for input of a value from multiple available values
    /// </summary>
    public class ItemsControlDescriptionBase<T>: InputControlDescriptionBase<T>
    {
        /// <summary>
        /// Gets a list of items to use in a control.
        /// </summary>
        public List<T> Items { get; } = new List<T>();
    }
}
