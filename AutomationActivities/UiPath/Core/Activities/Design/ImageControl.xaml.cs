/*
 * Designer control for image-target activities. It grabs a target image from the screen, loads it
 * from or saves it to a file, or indicates a scope, and writes the result into the activity's
 * nested Image property. On Loaded it picks a library container view model by activity type, and
 * the library-related overrides delegate to it. The _changeTarget field is set by each selection
 * command before a screen selection starts. ModifyActivity then reads it to decide whether to
 * store a clipping region and whether to keep an existing image.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Core.Activities.Design.ViewModels;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ImageControl.xaml
    /// </summary>
    public partial class ImageControl : BaseTargetControl
    {
        /// <summary>
        /// True after IndicateScope and false after GrabImage; ModifyActivity reads it to choose
        /// between keeping or clearing the stored base64 and whether to write ClippingRegion.
        /// </summary>
        bool _changeTarget;
        public ImageControl()
        {
            InitializeComponent();
            // Anchors the context menu to the button, because OpenOptions_Click opens it by
            // setting IsOpen rather than by a right-click on the button.
            OptionsMenuButton.ContextMenu.PlacementTarget = OptionsMenuButton;
            Loaded += ImageControl_Loaded;
        }

        private void ImageControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ModelItem == null)
                return;

            // ClickImageTrigger gets the trigger-specific container view model; every other
            // activity type uses the general image one.
            if (ModelItem.ItemType == typeof(ClickImageTrigger))
            {
                libraryObjectContainerControl.ViewModel = new ImageTriggerObjectContainerViewModel(this);
            }
            else
            {
                libraryObjectContainerControl.ViewModel = new ImageObjectContainerViewModel(this);
            }

            // The base class's reuse hook is pointed at the view model, so library reuse and the
            // other library calls share one view model.
            TryReuseObjectFromLibrary = libraryObjectContainerControl.ViewModel.TryReuseObjectFromLibrary;
            libraryObjectContainerControl.ViewModel.ModelItem = ModelItem;
        }

        protected override void AddToLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The returned task is started here but not awaited by the command handler.
            libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true).DoNotAwait();
        }

        protected override Task<bool> HandleLinkedObjectAsync(bool isReindicating)
        {
            return libraryObjectContainerControl.ViewModel.HandleLinkedObjectAsync(isReindicating);
        }

        private void OpenOptions_Click(object sender, RoutedEventArgs e)
        {
            OptionsMenuButton.ContextMenu.IsOpen = true;
        }

        private async void GrabImage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // When the view model reports that it handled a linked library object, no new
                // screen selection is started.
                if (await libraryObjectContainerControl.ViewModel.HandleLinkedObjectAsync(false))
                {
                    return;
                }
                // With false, a selection that yields no image clears the stored base64 in
                // ModifyActivity, and no clipping region is written.
                _changeTarget = false;
                await SelectFromScreenAsync(SelectionType.NotEmptyAndWindowSelect, true, false);
            }
            catch (Exception ex)
            {
                // The error is both logged and shown to the user; catching here keeps exceptions
                // from escaping the async void handler.
                AppLog.Instance.Info(ex.Message);
                NativeMessageBox.ShowError(ex.Message);
            }
        }

        private void LoadImage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dlg = new OpenFileDialog();
            dlg.Title = UiPath_Core_Activities_Design.ImageControlDialogTitle;
            // Filter entries alternate between description and pattern: the first pair accepts all
            // four formats, followed by one pair per format.
            dlg.Filter = UiPath_Core_Activities_Design.ImageFilter + "|*.png;*.jpg;*.jpeg;*.bmp|PNG|*.png|JPEG|*.jpg;*.jpeg|Bitmap|*.bmp";

            if (dlg.ShowDialog() == true && !string.IsNullOrEmpty(dlg.FileName))
            {
                try
                {
                    // An ImageTarget is created first so the nested Properties lookups below have
                    // an object to address.
                    if (ModelItem.Properties["Image"].ComputedValue == null)
                        ModelItem.Properties["Image"].SetValue(new ImageTarget());

                    using (var image = new Image())
                    {
                        // The Image is disposed when the using block ends, after its base64 text
                        // has been copied into the model.
                        image.LoadFile(dlg.FileName);
                        ModelItem.Properties["Image"].Value.Properties["TargetImageBase64"].SetValue(image.Base64);
                    }
                    ModelItem.Properties["Image"].Value.Properties["Image"].SetValue(null);
                }
                catch
                {
                    // Any failure, including an unreadable file, shows one generic message instead
                    // of the exception text.
                    NativeMessageBox.ShowError(UiPath_Core_Activities_Design.CouldNotLoadImageException);
                }
            }
        }

        private void SaveImage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.Title = UiPath_Core_Activities_Design.MenuItemSaveImage;
            dlg.Filter = UiPath_Core_Activities_Design.ImageFilter + "|*.png;*.jpg;*.jpeg;*.bmp|PNG|*.png|JPEG|*.jpg;*.jpeg|Bitmap|*.bmp";
            dlg.FileName = UiPath_Core_Activities_Design.UntitledText + ".png";

            if (dlg.ShowDialog() == true && !string.IsNullOrEmpty(dlg.FileName))
            {
                try
                {
                    // SaveImage_CanExecute keeps this command disabled unless a non-blank base64
                    // string is stored, so the value read here is expected to be present.
                    var image = new Image(ModelItem.Properties["Image"].Value.Properties["TargetImageBase64"].ComputedValue as string, 0);
                    image.SaveFile(dlg.FileName);
                }
                catch (Exception ex)
                {
                    NativeMessageBox.ShowError(ex.Message);
                }
            }
        }

        private void SaveImage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The clauses are evaluated left to right with short-circuiting, so later clauses
            // never touch a null ModelItem or a null Image value.
            e.CanExecute = ModelItem != null && ModelItem.Properties["Image"].ComputedValue != null && 
                ModelItem.Properties["Image"].Value.Properties["TargetImageBase64"] != null && 
                !string.IsNullOrWhiteSpace(ModelItem.Properties["Image"].Value.Properties["TargetImageBase64"].ComputedValue as string);
        }

        private void IndicateScope_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // With true, ModifyActivity stores the node's clipping region and keeps any
                // existing base64 when no new image is supplied.
                _changeTarget = true;
                SelectFromScreenAsync(SelectionType.Image, false, true);
            }
            catch { }
        }

        /// <summary>
        /// Applies a screen selection to the activity only after the base class accepts it; when
        /// the base returns false, nothing here runs and false is returned.
        /// </summary>
        public override bool ModifyActivity(UiElement node, Image image = null)
        {
            if (!base.ModifyActivity(node, image))
            {
                return false;
            }

            if (_changeTarget)
            {
                var clipping = node.ClippingRegion_Normalized;
                // A null clipping region leaves any prior ClippingRegion value unchanged.
                if (clipping != null)
                {
                    TargetModelItem.Properties["ClippingRegion"].SetValue(clipping);
                }
            }

            if (ModelItem.Properties["Image"].ComputedValue == null)
                ModelItem.Properties["Image"].SetValue(new ImageTarget());

            // A new capture replaces the stored base64, resets the nested Image value and nulls
            // the ImageTarget's Reference.
            if (image != null)
            {
                ModelItem.Properties["Image"].Value.Properties["TargetImageBase64"].SetValue(image.Base64);
                ModelItem.Properties["Image"].Value.Properties["Image"].SetValue(null);
                (ModelItem.Properties["Image"].Value.GetCurrentValue() as IObjectReference).Reference = null;
            }
            else if (!_changeTarget)
            {
                // GrabImage without an image clears the base64; IndicateScope without an image
                // keeps the existing one.
                ModelItem.Properties["Image"].Value.Properties["TargetImageBase64"].SetValue(null);
            }

            // For both anchor action kinds, the target Selector is cleared here.
            if (TargetHelper.IsAnchorAction(ModelItem) || TargetHelper.IsAnchor2Action(ModelItem))
                TargetModelItem.Properties["Selector"].SetValue(null);

            // The node's scale factor is recorded on every accepted selection, whichever command
            // started it.
            ModelItem.Properties["Image"].Value.Properties["InitialScalingFactor"].SetValue(node.ScaleFactor);

            return true;
        }

        protected override void DisplayImage()
        {
            // The null-conditional chain yields null when any step is missing, and in that case no
            // image is shown.
            var image = ModelItem?.Properties["Image"]?.Value?.Properties["TargetImageBase64"]?.ComputedValue as string;
            if (image is not null)
            {
                ImageViewModel.Show(image);
            }
        }

        internal Task AddToLibrary()
        {
            return libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true);
        }

        internal Task RefreshLibraryContent()
        {
            return libraryObjectContainerControl.ViewModel.RefreshLibraryContent();
        }

        private void Image_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Enter)
            {
                DisplayImage();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Focus returns to InformativeImage at ContextIdle priority, after pending input
                // and layout work; Escape is not marked handled.
                Dispatcher.Invoke(() => Keyboard.Focus(InformativeImage), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
        }
    }
}
