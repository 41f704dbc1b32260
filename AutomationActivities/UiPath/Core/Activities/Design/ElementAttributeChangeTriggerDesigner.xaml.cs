/*
 * Designer for the element attribute change trigger: it offers a fixed list of attribute names in
 * a combo box, and each selection is written to the activity's AttributeName property as a string
 * argument. The selection handler passes the chosen text to SetModelItemAttribute, which edits the
 * model item only when both it and that property exist.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UiPath.UIAutomationNext.Activities.Design.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ElementAttributeChangeTriggerDesigner.xaml.
    /// </summary>
    public partial class ElementAttributeChangeTriggerDesigner
    {
        /// <summary>
        /// Attribute names shown in the combo box.
        /// </summary>
        private static string[] s_attributes = { "aaname", "aastate", "app", "AppPath", "automationId", "checked", "cls", "cookie", "ctrlId", "ctrlName",
            "foreground", "hasFocus", "hwnd", "innerHtml", "innerText","IsUiPathJavaBridgeEnabled", "IsJavaWindow", "javaState", "labeledBy", "name", "outerHtml", "outerText", "parentClass",
            "parentId", "parentName", "PID", "readyState", "relativeVisibility", "role", "selectedItem", "subsystem", "tag",
            "text", "TID", "title", "url", "virtualName", "visibility", "helpText", "legacyAccHelp", "componentName", "baseClassName",
            "fullClassName","accCtxInfo","editable","visible","enabled","aria-label","aria-role"};
        public ElementAttributeChangeTriggerDesigner()
        {
            this.InitializeComponent();

            // ToList gives the control its own list copy. SetCurrentValue keeps any binding on
            // ItemsSource in place.
            this.AttributeNameCombo.SetCurrentValue(ComboboxControl.ItemsSourceProperty, s_attributes.ToList());

        }

        private void AttributeNameCombo_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // A source that is not a ComboBox, or has no selection, yields null, which clears the
            // property.
            SetModelItemAttribute((e.OriginalSource as ComboBox)?.SelectedValue?.ToString());
        }

        private void SetModelItemAttribute(string value)
        {
            var modelItem = this.ModelItem;
            // The designer may not have a model item yet; in that case, and when the property is
            // missing, nothing is written.
            if (modelItem == null) return;

            var modelPropery = modelItem.Properties["AttributeName"];
            if (modelPropery == null) return;

            // Choosing "innerText" stores InArgument<string>("innerText"); a null value sets the
            // property to null.
            modelPropery.SetValue(value != null ? new InArgument<string>(value) : null);
        }
    }
}
