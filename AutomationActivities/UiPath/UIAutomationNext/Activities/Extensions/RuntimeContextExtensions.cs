/*
 * Reads window-search options, the card interaction mode and the main window node from a runtime
 * context, with fallbacks when the application data is missing.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class RuntimeContextExtensions
    {
        public static WindowSearchOptions GetWindowSearchOptions(this IRuntimeContext context)
        {
            var windowSearchOptions = WindowSearchOptions.None;
            // Flags are ORed together, so both set gives EnableFuzzy | EnableMinimizedWindows;
            // missing application data leaves fuzzy off.
            windowSearchOptions |= context.ApplicationRuntimeData?.EnableFuzzyTitle ?? false
                ? WindowSearchOptions.EnableFuzzy
                : WindowSearchOptions.None;
            windowSearchOptions |= context.EnableMinimizedWindows
                ? WindowSearchOptions.EnableMinimizedWindows
                : WindowSearchOptions.None;

            return windowSearchOptions;
        }

        public static NInteractionMode GetAppCardInteractionMode(this IRuntimeContext context)
        {
            // Background is used when there is no application data or its mode is null.
            return context.ApplicationRuntimeData?.InteractionMode ?? NInteractionMode.Background;
        }
        
        public static IUiNodeX GetMainWindowNode(this IRuntimeContext context)
        {
            // Prefers the main window's node and falls back to the top parent; a null context
            // yields null.
            return context?.ApplicationRuntimeData?.MainWindow?.NodeX ??context?.ApplicationRuntimeData?.TopParent;
        }

    }
}
