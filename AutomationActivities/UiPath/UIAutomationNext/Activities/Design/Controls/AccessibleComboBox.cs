using System.Windows.Automation;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// A combo box whose text is also its accessible name, so screen readers read the value typed.
    /// </summary>
    public class AccessibleComboBox : ComboBox
    {
        public AccessibleComboBox()
        {
            IsEditable = true;
            SetBinding(AutomationProperties.NameProperty, new System.Windows.Data.Binding(nameof(Text)) { Source = this });
        }
    }
}
