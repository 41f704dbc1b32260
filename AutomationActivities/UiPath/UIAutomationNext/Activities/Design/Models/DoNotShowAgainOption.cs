/*
 * Names prompts a user can suppress; the only member covers OCR returning no result.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal enum DoNotShowAgainOption
{
    OcrReturnedNoResult
}
