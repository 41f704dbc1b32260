using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Windows;

namespace UiPath.Core.Activities.Design.Tools
{
    /// <summary>
    /// Edits an XML text argument in the XML editor dialog; a changed text is kept as a literal.
    /// </summary>
    internal class XmlEditor : DialogPropertyValueEditor
    {
        public XmlEditor()
        {
            InlineEditorTemplate = EditorResources.GetResources()["SelectorTool"] as DataTemplate;
        }

        public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
        {
            var text = ((propertyValue.Value as InArgument<string>)?.Expression as Literal<string>)?.Value;
            var dialog = new XmlEditorDialog(text);
            if (dialog.ShowOkCancel() && dialog.IsTextUpdated)
                propertyValue.Value = new InArgument<string>(dialog.XmlText);
        }
    }
}
