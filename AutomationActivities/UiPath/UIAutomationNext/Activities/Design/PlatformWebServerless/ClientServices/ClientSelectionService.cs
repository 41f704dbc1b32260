/*
 * Web selection service that lets a caller preset the elements used when editing a selection.
 * SetEditElements stores the list. Each later UpdateSelectionOptions call copies that list onto
 * the options after the base class has filled them, so the stored list replaces whatever the base
 * set for Elements. Call order matters: elements set after an options update reach only later
 * updates.
 */
using System.Collections.Generic;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.ScriptInjectors;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.ClientServices
{
    internal class ClientSelectionService : WebUISelectionService, IClientSelectionService
    {
        /// <summary>
        /// Holds the last list given to SetEditElements. It is null until then, and a null value is
        /// copied through unchanged.
        /// </summary>
        private IEnumerable<IElementInfo> _elements;

        public ClientSelectionService(
            IServiceResolver serviceResolver,
            IWebLocalizationService localizationService,
            IScreenshotService screenshotService,
            IDriverSelectionScreenInjector driverSelectionScreenInjector,
            IDriverAsyncBrowserService driverAsyncBrowserService,
            IDriverAsyncService driverAsyncService,
            IBaseLogger logger)
            : base(
                  serviceResolver,
                  localizationService,
                  screenshotService,
                  driverSelectionScreenInjector,
                  driverAsyncBrowserService,
                  driverAsyncService,
                  logger)
        {
            // Do not perform initialization calls
        }

        public void SetEditElements(IEnumerable<IElementInfo> elements)
        {
            _elements = elements;
        }

        public override void UpdateSelectionOptions(ISelectionOptions options)
        {
            base.UpdateSelectionOptions(options);

            // Only the concrete SelectionOptions type has an Elements property. Other option types
            // get just the base updates.
            if (options is not SelectionOptions po)
            {
                return;
            }

            po.Elements = _elements;
        }
    }
}
