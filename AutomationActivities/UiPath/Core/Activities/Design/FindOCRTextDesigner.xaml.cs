/*
 * Designer code for the OCR text activities that keeps the attached OCR engine wired up and sets
 * the label tooltip by activity type. The constructor limits the engine slot and waits for Loaded
 * before touching the model. On load it listens for property changes on the current OCREngine
 * value. When that engine gets a new Handler, the handler's Image argument is set and ExtractWords
 * is switched on if the handler has it. OnModelItemChanged runs separately and only picks the
 * tooltip text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Activities.Presentation;
using System.Windows;
using System.Drawing;
using UiPath.Core.Activities.Design.Properties;
using System.Activities.Presentation.Model;
using UiPath.Shared.Activities.Services;

namespace UiPath.Core.Activities.Design
{
    public partial class FindOCRTextDesigner
    {
        public FindOCRTextDesigner()
        {
            InitializeComponent();

            // Only activities that return rectangle/string pairs can be dropped into the engine
            // container.
            OCREngineHandlerContainer.AllowedItemType = typeof(System.Activities.Activity<IEnumerable<KeyValuePair<Rectangle, string>>>);

            // Subscription waits for Loaded, when the designer's ModelItem is available.
            Loaded += FindOCRTextDesigner_Loaded;
        }

        private void FindOCRTextDesigner_Loaded(object sender, RoutedEventArgs e)
        {
            var OCREngine = ModelItem.Properties["OCREngine"];
            // If no engine is set at load time, no listener is attached, so an engine assigned
            // later does not get the Image/ExtractWords setup.
            if (OCREngine?.Value != null)
            {
                OCREngine.Value.PropertyChanged += OCREngineChanged;
            }
        }

        private void OCREngineChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Reacts only to a Handler change with a non-null computed value; clearing the
                // handler does nothing.
                if (e.PropertyName == "Handler" && ModelItem.Properties["OCREngine"].Value.Properties["Handler"].ComputedValue != null)
                {
                    var OCRDelegate = ModelItem.Properties["OCREngine"].Value.Properties["Handler"].Value;
                    OCRDelegate.Properties["Image"].SetValue(ArgumentFactoryHelper.CreateValueArgument<Image>("Image"));
                    // Find returns null when the handler has no ExtractWords property, so such
                    // engines are left untouched.
                    if (OCRDelegate.Properties.Find("ExtractWords") != null)
                    {
                        OCRDelegate.Properties["ExtractWords"].SetValue(true);
                    }
                }
            }
            catch
            {
                //eat exception in case the property is named differently
            }
        }

        protected override void OnModelItemChanged(object newItem)
        {
            base.OnModelItemChanged(newItem);

            // Base handling can leave ModelItem null, so return before reading ItemType.
            if (ModelItem == null)
                return;

            // Matching is by exact type, so any other type keeps the tooltip set in markup.
            if (ModelItem.ItemType == typeof(ClickOCRText))
            {
                LabelText.ToolTip = UiPath_Core_Activities_Design.ClickOCRTextTextDescription;
            }
            else if (ModelItem.ItemType == typeof(HoverOCRText))
            {
                LabelText.ToolTip = UiPath_Core_Activities_Design.HoverOCRTextTextDescription;
            }
            else if (ModelItem.ItemType == typeof(FindOCRText))
            {
                LabelText.ToolTip = UiPath_Core_Activities_Design.FindOCRTextTextDescription;
            }
        }
    }
}
