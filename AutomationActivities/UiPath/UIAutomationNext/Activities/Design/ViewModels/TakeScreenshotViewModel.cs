/*
 * Mirrors the activity's FileNameMode argument into a nullable designer property and writes
 * designer changes back to the model item. UpdateOptions reads the argument when a model item is
 * attached and whenever the model reports a FileNameMode change. Because the view model's
 * SetIfChanged returns false when the value read matches the one already held, reading from the
 * model does not trigger another write.
 */
using System.Activities.Presentation.Model;

using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class TakeScreenshotViewModel : ActivityViewModel
    {
        public NFileNameMode? FileNameMode
        {
            get => _fileNameMode;
            set
            {
                // A null mode, from a missing argument or no model item, is kept locally but never
                // written to the model item.
                if (SetIfChanged(value, ref _fileNameMode) && value != null)
                {
                    ModelItem.SetIfChanged("FileNameMode", (NFileNameMode)value);
                }
            }
        }

        /// <summary>
        /// Image saving is hidden in StudioX and in portable projects; clipboard saving is hidden
        /// only in portable projects.
        /// </summary>
        public bool IsSaveToImageVisible => !StudioService.IsStudioX && !StudioService.IsPortableProject;

        public bool IsSaveToClipboardVisible => !StudioService.IsPortableProject;

        protected override void OnModelItemChanged()
        {
            base.OnModelItemChanged();
            UpdateOptions();
        }

        protected override void ModelItemOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelItemOnPropertyChanged(sender, e);

            if (e.PropertyName == "FileNameMode")
            {
                UpdateOptions();
            }
        }

        private void UpdateOptions()
        {
            FileNameMode = ModelItem?.GetInArgumentValue<NFileNameMode>("FileNameMode");
        }

        #region private members
        private NFileNameMode? _fileNameMode;
        #endregion
    }
}
