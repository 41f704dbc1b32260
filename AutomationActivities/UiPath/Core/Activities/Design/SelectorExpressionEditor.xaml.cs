/*
 * Lets the user edit one selector property of an activity in the workflow designer. The
 * constructor binds the dialog to the activity's model item and editing context, then attaches a
 * resize behavior to the text box, which is detached when the dialog closes. Selector reads and
 * writes whichever property was named at construction.
 */
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using UiPath.Core.Activities.Design.Behaviors;
using UiPath.Core.Activities.Design.Properties;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Input;
using Keyboard = System.Windows.Input.Keyboard;
using Clipboard = System.Windows.Clipboard;

namespace UiPath.Core.Activities.Design
{
	public partial class SelectorExpressionEditor : WorkflowElementDialog
	{
		readonly string _propertyName;
		public bool IsAnchorBased { get; }

		public SelectorExpressionEditor(ModelItem ownerActivity, string propertyName, bool isAnchorBased)
		{
			ModelItem = ownerActivity;
            Context = ownerActivity.GetEditingContext();
            IsAnchorBased = isAnchorBased;
			_propertyName = propertyName;
			// Must precede the behavior's creation, because named XAML elements such as
			// SelectorExpressionTextBox are assigned here.
			InitializeComponent();
			_resizeBehavior = new DisableAutoResizeWhileEditingBehavior(SelectorExpressionTextBox);
		}

        public ModelItem Selector
        {
            // If the property lookup yields null, the getter returns null and the setter does
            // nothing.
            get => ModelItem.Properties[_propertyName]?.Value;
            set => ModelItem.Properties[_propertyName]?.SetValue(value);
        }

		protected override void OnWorkflowElementDialogClosed(bool? dialogResult)
		{
			// Releases the behavior attached in the constructor.
			_resizeBehavior.Detach();
			base.OnWorkflowElementDialogClosed(dialogResult);
		}

		void WorkflowElementDialog_Loaded(object sender, RoutedEventArgs e)
		{
			// Sets both logical and keyboard focus so typing goes straight into the text box once
			// loaded.
			SelectorExpressionTextBox.Focus();
			Keyboard.Focus(SelectorExpressionTextBox);
		}

		// Fields
		readonly DisableAutoResizeWhileEditingBehavior _resizeBehavior;

		/// <summary>
		/// Builds the label from two localized resource strings, the second in parentheses.
		/// </summary>
		public string SelectorLabelContent => UiPath_Core_Activities_Design.SelectorText + "(" + UiPath_Core_Activities_Design.StringText + ")";
	}
}
