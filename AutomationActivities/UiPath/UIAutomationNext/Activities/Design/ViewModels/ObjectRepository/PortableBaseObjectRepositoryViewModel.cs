/*
 * Base view model that connects a portable target preview to the object library. A static design
 * API, set through Register, is handed to each DesignerContract that the library service builds.
 * Content and compatibility checks are based on the preview's target and on the supported object
 * data passed to the constructor.
 */
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;
using System.Collections.Generic;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ObjectRepository;

internal abstract class PortableBaseObjectRepositoryViewModel : LibraryObjectContainerViewModel
{
    private static IWorkflowDesignApi s_api;

    private readonly SupportedObjectData _objectData;

    protected IPortableTargetPreviewViewModel TargetViewModel { get; }

    protected PortableBaseObjectRepositoryViewModel(IPortableTargetPreviewViewModel targetViewModel, SupportedObjectData objectData)
    {
        _objectData = objectData;
        TargetViewModel = targetViewModel;
    }

    public override string IconPackage { get; }

    public override string AutoAddProjectSettingKey => PropertySettings.Property.EnableAutoAddToOR.Key;

    protected override void InitializeLibraryService()
    {
        // If a library service already exists it is kept, so repeated initialization never
        // replaces it.
        if (ObjectLibrary is not null)
        {
            return;
        }

        // The local function reads s_api each time it is called, not when it is defined, so a
        // Register call made later still reaches contracts built afterwards.
        DesignerContract ContractRetriever(string f) => new DesignerContract(s_api, f);

        ObjectLibrary = new DesignLibraryService(ContractRetriever, new LibrarySearchService(null));
    }

    public override bool HasContent()
    {
        // Returns false whenever Target is not a TargetAnchorable, null included.
        return TargetViewModel.Target is TargetAnchorable anchorable && anchorable.HasObjectLibraryContent();
    }

    public override bool IsObjectCompatible(string objectType, IEnumerable<string> objectContent)
    {
        // Unsupported containers and null object types are rejected before _objectData is
        // consulted.
        if (!IsSupported() || objectType == null)
            return false;

        return _objectData.IsObjectCompatible(objectType, objectContent);
    }

    protected override IUiNodeProvider GetUiNodeProvider() => null;

    public static void Register(IWorkflowDesignApi api)
    {
        s_api = api;
    }
}
