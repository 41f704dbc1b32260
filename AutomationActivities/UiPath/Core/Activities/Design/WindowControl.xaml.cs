/*
 * Code-behind for the designer control used to indicate a window or application as a target. After
 * an indication, ModifyActivity stores a cropped informative screenshot of the target and,
 * depending on the activity, fills in the application file name or the browser type from the
 * indicated node. Object library work (reuse, adding, linked objects and refreshing) is handed to
 * a view model that is built only once the control has loaded with a ModelItem.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Activities.Presentation;
using System.Activities;
using System.Diagnostics;
using System.Activities.Presentation.Services;
using UiPath.Core.Activities.Design.ViewModels;
using System.IO;
using UiPath.Shared.ObjectLibrary;
using System.Threading.Tasks;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Shared.Activities.Design.Extensions;

namespace UiPath.Core.Activities.Design
{
    public partial class WindowControl : BaseTargetControl, IComponentConnector
    {
        public WindowControl()
        {
            InitializeComponent();
            SelectionType = SelectionType.Informative;
            // Placing the context menu on the button makes it open beside the button when the
            // click handler below sets IsOpen.
            OptionsButton.ContextMenu.PlacementTarget = OptionsButton;
            // Library setup waits for Loaded, since the view model is built from the ModelItem.
            Loaded += WindowControl_Loaded;
        }


        private void WindowControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ModelItem == null)
            {
                return;
            }
            // The serialization info is chosen from the name of the activity's type.
            libraryObjectContainerControl.ViewModel = new WindowObjectContainerViewModel(this, WindowObjectContainerViewModel.GetSerializationInfo(ModelItem.ItemType.Name));
            TryReuseObjectFromLibrary = libraryObjectContainerControl.ViewModel.TryReuseObjectFromLibrary;
            libraryObjectContainerControl.ViewModel.ModelItem = ModelItem;
        }

        /// <summary>
        /// Tooltip text is the note and explanation resources joined by a new line.
        /// </summary>
        public string ToolTipInformativeNote { get { return Properties.UiPath_Core_Activities_Design.ToolTipInformativeNote + "\n" + Properties.UiPath_Core_Activities_Design.ToolTipInformativeExplination; } }

        public override bool ModifyActivity(UiElement node, Image image = null)
        {
            // Stops when the base processing rejects the node, so no screenshot or property below
            // is written.
            if (!base.ModifyActivity(node, image))
                return false;

            var topNode = node.TopParent(false);

            // create the informative image and insert it in the corresponding property
            var newScreenshot = topNode.Screenshot();
            // The top-level screenshot is cropped to where the node meets its top parent and to
            // its clipping region; a null screenshot is passed to SetImage as is.
            if (newScreenshot != null)
                newScreenshot = newScreenshot.CropImage(node.IntersectNode(topNode), node.ClippingRegion);
            InformativeImageHelper.SetImage(TargetModelItem, newScreenshot);

            // For OpenApplication the file name comes from the node's appid attribute, or else is
            // built from its apppath and app attributes.
            if (ModelItem.GetCurrentValue() is OpenApplication)
            {
                //case of application container target
                string fileName = null;
                // Any exception while reading appid leaves fileName null, so the apppath and app
                // branch below runs instead.
                try
                {
                    //try to get the fileName from the node if it comes from a RO, when indicating in the app ex: VBox
                    fileName = node.Get("appid", false).ToString();
                }
                catch { }

                var fileNameProperty = ModelItem.Properties.Find("FileName");
                if (!string.IsNullOrEmpty(fileName))
                {
                    fileNameProperty.SetValue(new InArgument<string>(fileName));
                }
                else
                {
                    //try to get the fileName from "apppath" and "app", when indicating inside the app, for ex: Notepad
                    string app = Path.Combine(node.Get("apppath", false).ToString(), node.Get("app", false).ToString());
                    fileNameProperty.SetValue(new InArgument<string>(app.EscapeFilePath()));
                }

            }
            else if (ModelItem.GetCurrentValue() is BrowserScope && node.IsBrowser())
            {
                // A failure to read the browser is only traced; the method still returns true.
                try
                {
                    var browser = node.GetBrowser();
                    var browserType = ModelItem.Properties.Find("BrowserType");
                    if (browserType != null && browser != null)
                        browserType.SetValue(new InArgument<BrowserType>(browser.BrowserName));
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }
            }
            return true;
        }

        private void OptionsButton_Click(object sender, RoutedEventArgs e)
        {
            OptionsButton.ContextMenu.IsOpen = true;
        }

        private void InformativeImage_KeyDown(object sender, KeyEventArgs e)
        {
            // Space or Enter open the full image, and Handled keeps the key from reaching further
            // handlers.
            if (e.Key == Key.Space || e.Key == Key.Enter)
            {
                DisplayImage();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Focus is put back on the image at ContextIdle priority, after pending input and
                // rendering work at higher priority has run.
                Dispatcher.Invoke(() => Keyboard.Focus(InformativeImage), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
        }

        /// <summary>
        /// Every library action below goes to the view model built in WindowControl_Loaded, so the
        /// control must have loaded with a ModelItem first.
        /// </summary>
        protected override void AddToLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            libraryObjectContainerControl.ViewModel.AddToLibrary();
        }

        protected override Task<bool> HandleLinkedObjectAsync(bool isReindicating)
        {
            return libraryObjectContainerControl.ViewModel.HandleLinkedObjectAsync(isReindicating);
        }

        public Task AddToLibrary()
        {
            return libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true);
        }

        public Task RefreshLibraryContent()
        {
            return libraryObjectContainerControl.ViewModel.RefreshLibraryContent();
        }
    }
}
