/*
 * Code-behind for a BaseTargetControl that hands library work to a view model created when the
 * control loads. Adding to the library, linked-object handling and refreshing all forward to that
 * view model, so they rely on Loaded having run. ModifyActivity extends the base update by storing
 * a cropped screenshot of the indicated element on TargetModelItem.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiPath.Core.Activities.Design.ViewModels;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for SelectorControl.xaml
    /// </summary>
    public partial class SelectorControl : BaseTargetControl
    {
        public SelectorControl()
        {
            InitializeComponent();

            OptionsButton.ContextMenu.PlacementTarget = this.OptionsButton;

            Loaded += SelectorControl_Loaded;
        }

        /// <summary>
        /// The view model is created first, because the base's TryReuseObjectFromLibrary is taken
        /// from it and the current ModelItem is passed to it afterwards.
        /// </summary>
        private void SelectorControl_Loaded(object sender, RoutedEventArgs e)
        {
            libraryObjectContainerControl.ViewModel = new SelectorObjectContainerViewModel(this);
            this.TryReuseObjectFromLibrary = libraryObjectContainerControl.ViewModel.TryReuseObjectFromLibrary;
            libraryObjectContainerControl.ViewModel.ModelItem = ModelItem;
        }

        protected override void AddToLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The command handler starts the add without awaiting it and returns at once;
            // AddToLibrary below returns the same call's Task for callers that must wait.
            libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true).DoNotAwait();
        }

        protected override Task<bool> HandleLinkedObjectAsync(bool isReindicating)
        {
            return libraryObjectContainerControl.ViewModel.HandleLinkedObjectAsync(isReindicating);
        }

        /// <summary>
        /// Proceeds only when the base update succeeds; otherwise it returns false and stores no
        /// image. Any image passed in is replaced by a screenshot of the node's top parent.
        /// </summary>
        public override bool ModifyActivity(UiElement node, Image image = null)
        {
            if (!base.ModifyActivity(node, image))
            {
                return false;
            }

            var topParent = node.TopParent(insertNode: false);
            image = topParent.Screenshot();
            if (image != null)
            {
                // The crop uses the node's intersection with its top parent and its clipping
                // region; a null screenshot skips cropping and is still passed to SetImage.
                image = image.CropImage(node.IntersectNode(topParent), node.ClippingRegion);
            }

            InformativeImageHelper.SetImage(TargetModelItem, image);

            return true;
        }

        private void OptionsButton_Click(object sender, RoutedEventArgs e)
        {
            OptionsButton.ContextMenu.IsOpen = true;
        }

        internal Task AddToLibrary()
        {
            return libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true);
        }

        internal Task RefreshLibraryContent()
        {
            return libraryObjectContainerControl.ViewModel.RefreshLibraryContent();
        }
    }
}
