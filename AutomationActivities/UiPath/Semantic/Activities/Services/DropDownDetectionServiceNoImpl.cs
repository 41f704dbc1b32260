/*
 * Implements IDropDownDetectionService without any detection: both methods return Rectangle.Empty
 * whatever the candidate areas, screenshots or timeout, so callers always receive an empty options
 * area.
 */
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.UIAutomationNext;

namespace UiPath.Semantic.Activities.Services;

internal class DropDownDetectionServiceNoImpl : IDropDownDetectionService
{
    public Rectangle GetDropDownOptionsArea(Rectangle[] candidateAreas, Rectangle dropdownArea, TimeoutToken timeoutToken) => Rectangle.Empty;

    public Task<Rectangle> GetDropDownOptionsAreaAsync(Bitmap beforeOpen, Bitmap afterOpen, Rectangle dropdownArea, TimeoutToken timeoutToken) => Task.FromResult(Rectangle.Empty);
}
