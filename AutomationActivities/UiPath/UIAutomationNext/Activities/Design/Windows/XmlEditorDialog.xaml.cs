/*
 * Dialog that edits an XML string in a syntax editor, showing it formatted and handing it back as
 * a single line. The starting text is kept so IsTextUpdated can compare it with the current text
 * after both have passed through the same formatting and flattening. A help link set before the
 * dialog loads is applied once, on its first Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;
using UiPath.UIAutomationNext.Utils;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.SyntaxEditor;
using UiPath.Shared.Activities.Design.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// Interaction logic for XmlEditorDialog.xaml
    /// </summary>
    public partial class XmlEditorDialog : WorkflowElementDialog
    {
        private string _originalValue;
        private bool _isLoaded;
        public XmlEditorDialog(string xmlTextValue)
        {
            Init(xmlTextValue);
        }
        public string XmlText
        {
            // Reading the text flattens the editor's current content to one line.
            get => XmlUtils.ToSingleLine(RefEditor.ViewModel.Text, "");
            set => RefEditor.ViewModel.Text = XmlUtils.FormatXml(value);
        }
        /// <summary>
        /// The original is formatted and then flattened, matching the path XmlText takes through
        /// its setter and getter, so both sides are compared in the same shape.
        /// </summary>
        public bool IsTextUpdated => XmlUtils.ToSingleLine(XmlUtils.FormatXml(_originalValue), "") != XmlText;
        public string HelpLink { get; set; }

        private void Init(string xmlTextValue)
        {
            InitializeComponent();
            XmlText = xmlTextValue;
            _originalValue = xmlTextValue;
            RefEditor.ViewModel.EditorType = SyntaxEditorType.Xml;
            Loaded += XmlEditorDialogLoaded;
        }

        private void XmlEditorDialogLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once in WPF, for example when the dialog is re-parented,
            // so this flag limits the help link setup to the first time.
            if (_isLoaded)
                return;
            _isLoaded = true;

            //Help link is set here because base class WorkflowElementDialog uses delegate WindowEx.ShowDialog() 
            //and changing it to the Window.ShowDialog() is not a option - could cause some unexpected problems.
            if (HelpLink != null)
                this.SetHelpLink(HelpLink);
        }
    }
}
