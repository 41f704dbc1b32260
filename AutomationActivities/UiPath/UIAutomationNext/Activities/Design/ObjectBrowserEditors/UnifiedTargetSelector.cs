/*
 * Object library selector for UnifiedTarget entries, registered with a factory that builds it over
 * a DesignLibraryService for a given context. Indicate loads the referenced library object and
 * lets the user indicate a new target. A Screen gets a new target app, and any other object gets a
 * new target inside its parent Screen's app. Extract-data objects open the extract data editor
 * instead, and the result is written back into the library object. Recorder and auto-capture
 * factories come from the platform support service, resolved at call time.
 */
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.Platform.ObjectLibrary;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;

internal class UnifiedTargetSelector : LibraryObjectSelector
{
    public override string SelectionName => "UnifiedTarget";

    public override string DisplayName => Properties.UiPath_UIAutomationNext.ObjectSelectionDisplayName;

    protected override string RecordDisplayName => Properties.UiPath_UIAutomationNext.ObjectRecordSelectionDisplayName;

    protected override bool SupportsObjectRecorderHighlight => true;

    protected override bool SupportsObjectRecorderCurrentElements => true;

    public override string Description
    {
        get
        {
            return string.Empty;
        }
    }

    public override string DisplayColor => "#E0F9E8";

    protected override string IconPackage => nameof(ActivityIcon.UnifiedTarget);
    protected override string IconAssemblyComponentUri => "/UiPath.UIAutomationNext.Activities.Design;component\\LibraryObjectContainerControlStyle.xaml";


    public UnifiedTargetSelector(DesignLibraryService library)
    : base(library)
    {
    }

    /// <summary>
    /// Passes a factory rather than an instance, so a new selector and library service are built
    /// from whatever context c it is given.
    /// </summary>
    public static void Register(object apiObj)
    {
        Register(apiObj, (c) => new UnifiedTargetSelector(new DesignLibraryService(c)));
    }

    /// <summary>
    /// Returns null when the object is missing or has no usable parent screen, false when
    /// indication produced no target, and true once the new target is saved.
    /// </summary>
    protected async override Task<bool?> Indicate(string selectionName, string reference)
    {
        var objRef = await _libraryService.GetObject(reference, Cancellation);
        if (objRef is null)
        {
            return null;
        }

        var dispatcher = ServiceResolver.Get<IDispatcherService>();
        var windowService = ServiceResolver.Get<IWindowService>();
        var orDesigners = ServiceResolver.Get<IObjectRepositoryPlatformSupport>();

        IObjectReference? result;
        // A screen has no parent to read from, so its own target app is indicated and wrapped as
        // screen data; the call runs through the dispatcher service.
        if (objRef.Type == "Screen")
        {
            result = await dispatcher.InvokeAsync(async () =>
            ObjectRepositoryScreenData.FromTargetApp(
                (await orDesigners.IndicateTargetAppAsync()).TargetApp
                    as TargetApp));
        }
        else
        {
            ObjectRepositoryScreenData? parentScreenData = null;
            // Targets are indicated inside their parent screen's app, so the first ancestor of
            // type Screen is loaded as ObjectRepositoryScreenData.
            var parentScreen = await _libraryService.GetFirstParent(objRef, "Screen", Cancellation);
            if (parentScreen is not null)
            {
                parentScreenData = await ((ILibraryService)_libraryService).FromLibraryObject(parentScreen, ObjectRepositoryScreenData.SerializationInfo, Cancellation) as ObjectRepositoryScreenData;
            }

            // Covers both a missing parent screen and a screen with no target app: the user gets
            // an info message and the object is left unchanged.
            if (parentScreenData?.TargetApp is null)
            {
                await dispatcher.InvokeAsync(() => windowService.ShowInfo(Properties.UiPath_UIAutomationNext.IndicateScreenEmptyInfo));
                return null;
            }

            var targetData = await ((ILibraryService)_libraryService).FromLibraryObject(objRef, ObjectRepositoryTargetData.SerializationInfo, Cancellation) as ObjectRepositoryTargetData;
            // Both the target data and its extract metadata are read so that ExtractDataUtils can
            // decide whether this is an extract-data object.
            var extractMetadata = await _libraryService.FromLibraryObject(objRef, new ExtractMetadataObjectReference(), Cancellation) as ExtractMetadataObjectReference;
            if (ExtractDataUtils.IsExtractDataObject(targetData, extractMetadata?.Value, objRef))
            {
                result = (await orDesigners.ShowEditorExtractDataAsync(_libraryService, null, parentScreenData, objRef, false, null)).TargetAnchorable;
            }
            else
            {
                // Comparing with true makes a missing target or anchorable count as non-semantic;
                // an existing semantic target keeps semantic indication.
                var usesSemantic = (targetData?.TargetAnchorable?.UsesSemantic()) == true;
                result = (await orDesigners.IndicateTargetAnchorableAsync(_libraryService, parentScreenData, usesSemantic)).TargetAnchorable;
            }
        }

        if (result is null)
        {
            return false;
        }

        // Overwrites the referenced object with the new screen or target data.
        await _libraryService.ToLibraryObject(result, objRef, Cancellation);
        return true;
    }

    protected override Func<object> GetObjectRecorderFactory()
    {
        var orDesigners = ServiceResolver.Get<IObjectRepositoryPlatformSupport>();
        return orDesigners.GetObjectRecorderFactory();
    }

    protected override Func<object> GetAutoCaptureElementsFactory()
    {
        var orDesigners = ServiceResolver.Get<IObjectRepositoryPlatformSupport>();
        return orDesigners.GetAutoCaptureElementsFactory();
    }
}
