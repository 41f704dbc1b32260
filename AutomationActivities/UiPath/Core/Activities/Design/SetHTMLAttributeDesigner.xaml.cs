/*
 * Offers "innerhtml" and "outerhtml" in a combo box and writes the chosen text into the activity's
 * Attribute property as a literal InArgument<string>, or clears the property when nothing is
 * selected.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design;

public partial class SetHTMLAttributeDesigner
{
    private static readonly string[] s_attributes = { "innerhtml", "outerhtml" };

    public SetHTMLAttributeDesigner()
    {
        InitializeComponent();
        ComboboxControl.SetCurrentValue(UiPath.UIAutomationNext.Activities.Design.Controls.ComboboxControl.ItemsSourceProperty, s_attributes.ToList());
    }

    private void ComboboxControl_SelectionChanged(object sender, RoutedEventArgs e)
    {
        var comboBox = e.OriginalSource as ComboBox;
        // The null-conditionals turn a missing combo box or an empty selection into null, which
        // clears the Attribute property below.
        var selectedValue = comboBox?.SelectedValue?.ToString();
        SetModelItemAttribute(selectedValue);
    }

    private void SetModelItemAttribute(string value)
    {
        var modelItem = ModelItem;
        if (modelItem == null)
        {
            return;
        }

        var attributeModelProperty = modelItem.Properties["Attribute"];
        // If the activity has no Attribute property, nothing is written.
        attributeModelProperty?.SetValue(value != null ? new System.Activities.InArgument<string>(value) : null);
    }
}
