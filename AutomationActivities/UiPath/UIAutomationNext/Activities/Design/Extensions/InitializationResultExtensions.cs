/*
 * Maps an initialization result to resource strings shown to the user. It produces either a full
 * error message or a shorter tooltip-style validation message. For the missing-extension case it
 * picks between Studio Web preview, Studio Web and desktop variants. The validation variant falls
 * back to the error message for results it does not cover, and IsValid names the results that
 * count as usable.
 */
using System;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class InitializationResultExtensions
    {
        public static string ToErrorMessage(this InitializationResult result, bool isStudioWeb, bool isPreview)
        {
            // Compatible and DifferentExtension, like any other unlisted value, reach the discard
            // arm and throw ArgumentOutOfRangeException.
            return result switch
            {
                InitializationResult.MissingExtension => isStudioWeb && isPreview ? UiPath_UIAutomationNext.SWMissingPreviewExtension : isStudioWeb ? UiPath_UIAutomationNext.SWMissingExtension : UiPath_UIAutomationNext.SDMissingExtension,
                InitializationResult.InvalidBrowser => UiPath_UIAutomationNext.SWIncompatibleBrowser,
                InitializationResult.CannotCommunicateWithExtension => UiPath_UIAutomationNext.SWCannotCommunicateWithExtension,
                InitializationResult.Unknown => UiPath_UIAutomationNext.SWErrorInitializingUIAForPlatform,
                _ => throw new ArgumentOutOfRangeException(nameof(result), result, "Unhandled initialization result."),
            };
        }

        /// <summary>
        /// Only MissingExtension and InvalidBrowser have tooltip texts here. Every other result
        /// goes to ToErrorMessage, so the same unlisted values throw.
        /// </summary>
        public static string ToValidationErrorMessage(this InitializationResult result, bool isStudioWeb, bool isPreview)
        {
            return result switch
            {
                InitializationResult.MissingExtension => isStudioWeb && isPreview ? UiPath_UIAutomationNext.SWMissingPreviewExtensionTooltipMessage : isStudioWeb ? UiPath_UIAutomationNext.SWMissingExtensionTooltipMessage : UiPath_UIAutomationNext.SDMissingExtensionTooltipMessage,
                InitializationResult.InvalidBrowser => UiPath_UIAutomationNext.SWIncompatibleBrowserTooltipMessage,
                _ => result.ToErrorMessage(isStudioWeb, isPreview),
            };
        }

        /// <summary>
        /// Compatible and DifferentExtension are the only two results treated as valid.
        /// </summary>
        public static bool IsValid(this InitializationResult result) 
            => result.Equals(InitializationResult.Compatible) || result.Equals(InitializationResult.DifferentExtension);
    }
}
