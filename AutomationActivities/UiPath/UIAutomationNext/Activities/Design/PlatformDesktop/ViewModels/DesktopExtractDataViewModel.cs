/*
 * Runs the extract-data wizard for the desktop designer. It builds a wizard configuration from the
 * activity model and turns it into an ExtractDataRequest. It sends that request through the UI
 * automation client and writes the answer back onto the activity. The Studio window is minimized
 * while the wizard runs and restored in a finally block, so the window comes back even when the
 * call throws or returns nothing. SelectionChanged is raised only after a non-null response has
 * been applied.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.API;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.ViewModels
{
    internal class DesktopExtractDataViewModel : DesktopTargetViewModel, IPortableExtractDataViewModel
    {
        public DesktopExtractDataViewModel(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
        }

        public event EventHandler SelectionChanged;

        protected override async Task<bool> StartSelectionAsync(IndicateMode mode, ITargetApp targetApp, ITargetAnchorable target, IVariablesProvider variablesProvider)
        {
            // Sets the edit flag when the mode is Edit; that flag reaches the request as IsEdit.
            var cfg = ExtractDataWizardConfiguration.From(ModelItem, CurrentScope, mode == IndicateMode.Edit, ExtractionContent.Default);
            cfg.Data.TargetApp = targetApp;

            // Null when no variables are available, so the request then carries no variable list.
            var vars = GetVariableDTOs(variablesProvider)?.ToArray();

            try
            {
                // Paired with Restore in the finally block, which also runs on the early false
                // return and on exceptions.
                StudioWindowService.Minimize();

                var resolver = GetServiceResolver();
                var client = resolver.Get<IUIAutomationClient>();

                // Converts a target to a DTO only when it is a TargetAnchorable; any other kind of
                // target is sent as null.
                var dto = new ExtractDataRequest
                {
                    EditMetadata = cfg.Data.EditMetadata,
                    EditSettings = cfg.Data.EditSettings,
                    ExtractionContent = cfg.Data.ExtractionContent.ToString(),
                    IsEdit = cfg.Data.IsEdit,
                    LimitType = cfg.Data.LimitType,
                    MaxResults = cfg.Data.MaxResults,
                    NextLinkTarget = (cfg.Data.NextLinkTarget as TargetAnchorable)?.ToTargetDto(ArgumentStringViewService),
                    TableTarget = (cfg.Data.TableTarget as TargetAnchorable)?.ToTargetDto(ArgumentStringViewService),
                    TargetApp = cfg.Data.TargetApp.ToTargetAppDto(),
                    Variables = vars,
                    TargetingSettings = GetTargetingSettingsDto(SettingsService),
                    IsScreenshotEnabled = SettingsService.IsScreenshotCaptureEnabled(),
                };

                var response = await client.StartExtractDataWizard(dto);

                // A null response leaves the activity unchanged and reports that no selection was
                // made.
                if (response == null)
                {
                    return false;
                }

                // The response carries targets as DTOs, so they are turned back into target
                // objects before the activity is updated.
                response.Target = response.TargetDto?.FromTargetDto(ArgumentStringViewService);
                response.NextLink = response.NextLinkDto?.FromTargetDto(ArgumentStringViewService);

                // Applies the converted response to the activity through the configuration built
                // above.
                BaseScrapeTableViewModel.UpdateActivity(cfg, response, resolver);

                SelectionChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            finally
            {
                StudioWindowService.Restore();
            }
        }
    }
}
