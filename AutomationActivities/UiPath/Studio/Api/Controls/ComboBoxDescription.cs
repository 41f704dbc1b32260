using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{
    /// <summary>
    /// Description for a combobox control to use in an activity designer
    /// </summary>
    public class ComboBoxDescription : ItemsControlDescriptionBase<string>
    {
        /// <summary>
        /// Gets or sets a value indicating whether it is possible to simultaneously select more than one item in the combo box.
        /// </summary>
        public bool AllowMultipleSelection { get; set; }    
    }
}
