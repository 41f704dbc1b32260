/*
 * Captures a screenshot of a target element or window, or of the focused application window, and
 * sends it to a file, the clipboard or an image variable. CacheMetadata registers the untyped
 * SavedTo argument and requires FileName at design time when saving to a file. ExecuteAsync
 * gathers the arguments into a TakeScreenshotData, checks the inputs the chosen destination needs,
 * resolves the UI node to capture and hands the work to the activity action service. OnEndExecute
 * then passes the service result to SetOutArguments, which fills the outputs, copies to the
 * clipboard and disposes the captured bitmap unless OutImage has taken it.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using UiPath.Activities.Contracts;
using UiPath.Shared.Activities;
using UiPath.UIAutomationCore.Contracts;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;

using ActivityResultT = UiPath.UIAutomationNext.Activities.ActivityResult<UiPath.UIAutomationNext.Contracts.ActivityActions.ITakeScreenshotResult>;
using Image = UiPath.Core.Image;
using ILocalResource = UiPath.Platform.ResourceHandling.ILocalResource;
using PropertyResources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;
using LocalFileResource = UiPath.UIAutomationNext.Models.LocalFileResource;

namespace UiPath.UIAutomationNext.Activities
{
    [LocalizedDisplayName("ActivityNameTakeScreenshot")]
    [LocalizedDescription("ActivityDescriptionTakeScreenshot")]
    [ActivityType(SelectionActivityType.TakeScreenshot)]
    [LocalizedActivityCategory]
    public class NTakeScreenshot : TargetBase
    {
        public NTakeScreenshot() : this(null) { }

        /// <summary>
        /// The defaults here match the DefaultValue on SaveScreenshotTo: output goes to a file, and
        /// FileNameMode is AddNewFileNameIfFileExists.
        /// </summary>
        internal NTakeScreenshot(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            FileNameMode = NFileNameMode.AddNewFileNameIfFileExists;
            SaveScreenshotTo = NSaveScreenshotTo.File;
        }

        [LocalizedCategory(nameof(UiPath.UIAutomationNext.Activities.Properties.RibbonMessages.CategoryCommon))]
        [LocalizedDisplayName("PropertyDelayBeforeScreenshot")]
        [LocalizedDescription("PropertyDelayBeforeScreenshotDescription")]
        [NextArgumentSetting("DelayBefore")]
        [DefaultValue(null)]
        public InArgument<double> DelayBeforeScreenshot { get; set; }

        [LocalizedCategory(nameof(UiPath.UIAutomationNext.Activities.Properties.RibbonMessages.CategoryInput))]
        [LocalizedDisplayName("PropertyFileName")]
        [LocalizedDescription("PropertyFileNameDescription")]
        [DefaultValue(null)]
        public InArgument<string> FileName { get; set; }

        [LocalizedCategory(nameof(UiPath.UIAutomationNext.Activities.Properties.RibbonMessages.CategoryInput))]
        [LocalizedDisplayName("PropertyFileNameMode")]
        [LocalizedDescription("PropertyFileNameModeDescription")]
        public InArgument<NFileNameMode> FileNameMode { get; set; }

        /// <summary>
        /// SavedTo is untyped so it can be bound to a variable of any type, and SetOutArguments
        /// falls back to a type converter when the raw path string cannot be assigned.
        /// </summary>
        [LocalizedCategory(nameof(UiPath.UIAutomationNext.Activities.Properties.RibbonMessages.CategoryOutput))]
        [LocalizedDisplayName("PropertySavedTo")]
        [LocalizedDescription("PropertySavedToDescription")]
        [DefaultValue(null)]
        public OutArgument SavedTo { get; set; }

        [LocalizedCategory(nameof(UiPath.UIAutomationNext.Activities.Properties.RibbonMessages.CategoryOutput))]
        [LocalizedDisplayName("PropertyOutImage")]
        [LocalizedDescription("PropertyOutImageDescription")]
        [DefaultValue(null)]
        public OutArgument<Image> OutImage { get; set; }

        /// <summary>
        /// Hidden from the property grid. It selects the destination, and every destination check
        /// in this class compares against it.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(NSaveScreenshotTo.File)]
        public NSaveScreenshotTo SaveScreenshotTo { get; set; }

        /// <summary>
        /// Overridden only to hide DelayAfter from the property grid.
        /// </summary>
        [Browsable(false)]
        public override InArgument<double> DelayAfter { get; set; }

        [LocalizedCategory(nameof(UiPath.UIAutomationNext.Activities.Properties.RibbonMessages.CategoryOutput))]
        [LocalizedDisplayName("PropertyOutFile")]
        [LocalizedDescription("PropertyOutFileDescription")]
        [DefaultValue(null)]
        public OutArgument<ILocalResource> OutFile { get; set; }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // An untyped OutArgument must be registered by hand. Passing false makes binding it
            // optional.
            metadata.AddRuntimeArgument(SavedTo, nameof(SavedTo), false);

            // A design-time check only. A FileName that is set but evaluates to blank is caught
            // again in ExecuteAsync.
            if (SaveScreenshotTo == NSaveScreenshotTo.File && FileName.IsEmpty())
            {
                metadata.AddValidationError(string.Format(PropertyResources.FieldMustBeSetMessage, PropertyResources.PropertyFileName));
            }
        }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

            var isToFile = SaveScreenshotTo == NSaveScreenshotTo.File;

            // FileName is read only when saving to a file and is left null otherwise.
            // DelayBeforeScreenshot is converted to milliseconds.
            var data = new TakeScreenshotData
            {
                Activity = this,
                FileName = isToFile ? FileName.Get(context) : null,
                DelayBefore = DelayBeforeScreenshot.GetAsMilliseconds(context),
                Mode = FileNameMode.Get(context)
            };

            if (isToFile && string.IsNullOrWhiteSpace(data.FileName))
            {
                throw new UiAutomationException(string.Format(PropertyResources.StringRequiredException, PropertyResources.PropertyFileName));
            }

            // In Variable mode the image has nowhere to go without OutImage, because
            // SetOutArguments would dispose it.
            if (SaveScreenshotTo == NSaveScreenshotTo.Variable && OutImage == null)
            {
                throw new UiAutomationException(string.Format(PropertyResources.ExceptionRequiredArgument,PropertyResources.PropertyOutImage));
            }

            ActivityStart(runtimeContext, data);

            IUiNodeX nodeX = null;

            // Nodes are resolved in priority order: a target or input element scoped to an element
            // or window is searched first. Failing that, the focused window is used if the
            // application has a main window. Otherwise nodeX stays null.
            if (IsTargetOrInUiElementDefined(runtimeContext, scope => scope == ActivityScopeType.Element || scope == ActivityScopeType.Window))
            {
                nodeX = (await SearchAsync(runtimeContext, cancellationToken))?.Target?.UiNode;
            }
            else if (runtimeContext.ApplicationRuntimeData?.MainWindow != null)
            {
                nodeX = await SearchFocusedWindowAsync(runtimeContext, cancellationToken);
            }

            // The timeout and the node are filled in only after ActivityStart and the search, just
            // before the capture call that consumes them.
            data.Timeout = runtimeContext.GetExecuteTimeout();
            data.NodeX = nodeX;

            var result = await ActivityActionService.Value.TakeScreenshotAsync(data, cancellationToken);
            return new ActivityResultT(runtimeContext, data.NodeX, result);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);
            SetOutArguments(context, result as ActivityResultT);
        }

        #region Helper Methods

        private void SetOutArguments(ActivityContext resumeContext, ActivityResultT activityResult)
        {
            var output = activityResult.Value;
            var disposeImage = true;

            if (SavedTo != null && output != null && output.FilePath != null)
            {
                var outFilePath = output.FilePath;

                // Set with a string throws InvalidOperationException when the bound variable is
                // not string-typed. The catch converts the path with the converter for the
                // argument's type instead.
                try
                {
                    SavedTo.Set(resumeContext, outFilePath);
                }
                catch (InvalidOperationException)
                {
                    SavedTo.Set(resumeContext, TypeDescriptor.GetConverter(SavedTo.ArgumentType).ConvertFrom(outFilePath));
                }
            }

            // Wrapping the bitmap in Image hands ownership to the workflow, so it must not be
            // disposed below.
            if (OutImage != null && output?.Image != null)
            {
                OutImage.Set(resumeContext, new Image(output.Image));
                disposeImage = false;
            }

            if (SaveScreenshotTo == NSaveScreenshotTo.Clipboard && output?.Image != null)
            {
                Clipboard.SetImage(output?.Image);
            }

            // OutFile receives the saved file as a PNG local resource, built from the result's
            // file name and path.
            if (OutFile != null && output != null && output.FilePath != null)
            {
                var fileResource = new LocalFileResource(output.FileName, output.FilePath, LocalResourceMimeType.PNG);
                OutFile.Set(resumeContext, fileResource);
            }

            // The bitmap is disposed whenever no OutImage took it, including after a clipboard
            // copy. The null-conditional calls cover a missing result or image.
            if (disposeImage)
            {
                output?.Image?.Dispose();
            }
        }

        #endregion
    }
}
