/*
 * Checks whether a schema context holds an empty schema and, if so, aborts by throwing
 * EmptySchemaException with a message fitted to the case. ValidateAsync returns quietly when the
 * schema is not empty or a computer-vision debug highlighting mode is on. Source schemas get a
 * message chosen by technology. Destination schemas get a message built by GetEmptySchemaMessage,
 * which asks the driver extension installer service whether the browser extension is installed.
 */
using System;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Services
{
    internal class SchemaValidationService : ISchemaValidationService
    {
        private readonly IDriverExtensionInstallerService _driverExtensionInstallerService;
        private readonly Config _config;

        public SchemaValidationService(IDriverExtensionInstallerService driverExtensionInstallerService,
            IConfigService configService)
        {
            _driverExtensionInstallerService = driverExtensionInstallerService;
            // Configuration is fetched once here and reused by every validation call.
            _config = configService.Get();
        }

        /// <summary>
        /// Either returns normally or throws; it produces no other result.
        /// </summary>
        public async Task ValidateAsync(ISchemaContext context, bool isSource)
        {
            var schema = context?.Schema;
            var indicateData = context?.IndicateData;

            // The debug bypass needs all three conditions at once: debug mode on, a ComputerVision
            // detection type and element highlighting enabled.
            if ((_config.Settings.EnableDebugMode &&
              schema is {DetectionTypeData.DetectionType: DetectionType.ComputerVision} &&
              _config.DOMExtractor.HighlightElements) ||
             !schema.IsEmptySchema(isSource))
            {
                return;
            }

            if (isSource)
            {
                // Excel gets a message plus hint, Google Sheets and every other technology a
                // single message; all source errors pass true as the second argument.
                throw schema?.Technology == DetectionType.Excel
                    ? new EmptySchemaException(UiPath_UIAutomationNext.EmptySourceExcelSchemaExceptionMessage +
                                               Environment.NewLine +
                                               UiPath_UIAutomationNext.EmptySourceExcelSchemaExceptionHint, true)
                    : schema?.Technology == DetectionType.GoogleSheet
                        ? new EmptySchemaException(UiPath_UIAutomationNext.EmptySourceGoogleSheetsSchemaExceptionMessage, true)
                        : new EmptySchemaException(UiPath_UIAutomationNext.EmptySourceSchemaExceptionMessage, true);
            }


            // A browser counts only when indicate data exists and names a browser type other than
            // None.
            var isBrowser = indicateData != null && indicateData.BrowserType != NBrowserType.None;
            // Stays null for non-browsers, so no extension lookup happens there.
            bool? isExtensionInstalled = null;

            if (isBrowser)
            {
                isExtensionInstalled = await _driverExtensionInstallerService
                    .IsExtensionInstalledAsync(indicateData.BrowserType.GetExtensionType());
            }
            
            // Destination errors pass false as the second argument.
            throw new EmptySchemaException(GetEmptySchemaMessage(isBrowser, isExtensionInstalled), false);
        }

        private static string GetEmptySchemaMessage(bool isBrowser, bool? isExtensionInstalled)
        {
            var message = UiPath_UIAutomationNext.EmptyDestinationSchemaExceptionMessage;
            var hint = UiPath_UIAutomationNext.EmptyDestinationSchemaExceptionHint;
            if (isBrowser)
            {
                // A null (not checked) value reads as false, so it gets the extension-missing
                // wording.
                if (isExtensionInstalled.GetValueOrDefault())
                {
                    message = UiPath_UIAutomationNext.EmptyDestinationWebSchemaExceptionMessage;
                }
                else
                {
                    // Example: browser without the extension gives the extension message plus the
                    // web hint, while a non-browser keeps the generic destination message and
                    // hint.
                    message = UiPath_UIAutomationNext.EmptyDestinationWebSchemaExtensionExceptionMessage;
                    hint = UiPath_UIAutomationNext.EmptyDestinationWebSchemaExceptionHint;
                }
            }

            return message + Environment.NewLine + hint;
        }
    }
}
