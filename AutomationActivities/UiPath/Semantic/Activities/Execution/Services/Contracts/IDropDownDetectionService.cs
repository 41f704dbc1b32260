/*
 * Contract that finds a dropdown's options rectangle within a TimeoutToken, either synchronously
 * from candidate areas or asynchronously from before-open and after-open screenshots.
 */
using System.Drawing;
using UiPath.UIAutomationNext;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface IDropDownDetectionService
{
    Rectangle GetDropDownOptionsArea(Rectangle[] candidateAreas, Rectangle dropdownArea, TimeoutToken timeoutToken);
    Task<Rectangle> GetDropDownOptionsAreaAsync(Bitmap beforeOpen, Bitmap afterOpen, Rectangle dropdownArea, TimeoutToken timeoutToken);
}
