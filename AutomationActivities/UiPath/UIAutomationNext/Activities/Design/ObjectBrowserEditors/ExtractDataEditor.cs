using System.Threading;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.UIAutomationNext.API;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors
{
    /// <summary>
    /// Runs the extract-data wizard for an element of the object library, in its screen's
    /// application, starting from the element's table and the extraction metadata the library keeps
    /// for it; gives back the new table element and its metadata.
    /// </summary>
    internal class ExtractDataEditor
    {
        private readonly IDesignLibraryService _libraryService;

        public ExtractDataEditor(IDesignLibraryService libraryService)
        {
            _libraryService = libraryService;
        }

        public async Task<ObjectEditorResult> ShowEditor(IServiceResolver resolver, IObjectReference targetRef,
            IObjectReference parentRef, LibraryObject source = null, bool editMode = false,
            SelectionActivityType? activityType = null)
        {
            // A parent that is not a screen entry, or a screen without an application, ends with a
            // warning and a result whose Result stays null.
            var screen = parentRef as ObjectRepositoryScreenData;
            var app = screen?.TargetApp?.ToDesignTargetApp(screen.GetVariablesProvider());
            if (app == null)
            {
                resolver.Get<IWindowService>()?.ShowWarning(UiPath_UIAutomationNext.IndicateScreenEmptyInfo);
                return new ObjectEditorResult();
            }

            string metadata = null;
            if (source != null)
            {
                // With no source, the wizard starts with EditMetadata null. A lookup that returns
                // another reference type also gives null.
                metadata = (await _libraryService.FromLibraryObject(source, new ExtractMetadataObjectReference(), CancellationToken.None)
                    as ExtractMetadataObjectReference)?.Value;
            }

            var argumentService = resolver.Get<IArgumentStringViewService>();
            var request = new ExtractDataRequest
            {
                EditMetadata = metadata,
                ExtractionContent = ExtractionContent.Default.ToString(),
                IsEdit = editMode,
                TableTarget = targetRef.GetTargetAnchorable()?.ToTargetDto(argumentService),
                TargetApp = app.ToTargetAppDto(),
            };

            var response = await resolver.Get<IUIAutomationClient>().StartExtractDataWizard(request);
            var table = response?.TargetDto?.FromTargetDto(argumentService);
            // A wizard that returns no table counts as refused (false), unlike the missing-screen
            // case above, which leaves Result null.
            if (table == null)
            {
                return new ObjectEditorResult { Result = false };
            }

            // A null targetRef gets new repository target data to carry the table. NewParent is
            // always the screen the wizard ran in.
            return new ObjectEditorResult
            {
                Result = true,
                NewParent = screen,
                NewTarget = (targetRef ?? new ObjectRepositoryTargetData()).FromTarget(table),
                NewMetadata = new ExtractMetadataObjectReference { Value = response.Metadata },
            };
        }
    }
}
