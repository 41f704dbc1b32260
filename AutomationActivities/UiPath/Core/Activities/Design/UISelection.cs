/*
 * Runs an interactive single-element UI selection through a lazily resolved selection service and
 * returns the picked element's UiElement, or null. A static flag lets only one selection screen be
 * open at a time, and a call made while one is open returns null at once. The caller supplies the
 * selection type, element purpose, validation and window mode. The screen settings are fixed:
 * single selection, auto-close and no empty selection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Core.Activities.Design.Services.Selection;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;

namespace UiPath.Core.Activities.Design
{
    internal static class UISelection
    {
        /// <summary>
        /// The service is resolved on first use, so ServiceResolver must already provide
        /// IUISelectionService by the first call.
        /// </summary>
        private static readonly Lazy<IUISelectionService> s_uiSelectionService = new(() => ServiceResolver.Instance.Get<IUISelectionService>());
        private static bool s_isSelectionScreenLive;

        public static bool IsSelectionAvailable() => s_uiSelectionService.Value.CheckSelectionAvailable();

        public static async Task<UiElement> SelectAsync(SelectionType selectionType, SelectionOptions options, ElementPurpose elementPurpose, bool isMinimizedRequired = true, bool enableWindowMode = false)
        {
            if (!IsSelectionAvailable())
                return null;

            return await OpenModernSelectionScreenAsync(selectionType, options, elementPurpose, isMinimizedRequired, enableWindowMode);
        }

        private static async Task<UiElement> OpenModernSelectionScreenAsync(
            SelectionType selectionType,
            SelectionOptions selectOptions,
            ElementPurpose elementPurpose,
            bool isMinimizedRequired,
            bool enableWindowMode)
        {
            // The flag is reset in finally, so it clears whether the selection returns an element,
            // returns nothing or throws.
            if (s_isSelectionScreenLive)
                return null;
            s_isSelectionScreenLive = true;
            try
            {
                using var descriptorProvider = new UIADescriptorProvider();
                descriptorProvider.SelectionType = selectionType;
                descriptorProvider.ElementPurpose = elementPurpose;
                // Only the Validate flag of the caller's options is read.
                descriptorProvider.IsValidationEnabled = selectOptions.HasFlag(SelectionOptions.Validate);
                descriptorProvider.EnableWindowMode = enableWindowMode;

                var options = new Shared.Recorder.Main.SelectionOptions
                {
                    SelectionMode = SelectionMode.Single,
                    AllowEmptySelection = false,
                    AutoClose = true,
                    IsSelectionSnapshotRequired = false,
                    EnableAddAnchor = false,
                    EnableHighlightOptions = false,
                    ElementTypes = SelectionElementTypes.All,
                };

                var selectionResult = await s_uiSelectionService.Value.StartSelectionAsync(descriptorProvider, options, null, isMinimizedRequired);
                // Takes the first element whose descriptor is a UIADescriptorElement. A null
                // result, or one with no such element, yields null.
                return selectionResult?.Elements
                    .Select(e => (e.Element as UIADescriptorElement))
                    .FirstOrDefault(e => e != null)?.UiElement as UiElement;
            }
            finally { s_isSelectionScreenLive = false; }
        }
    }
}
