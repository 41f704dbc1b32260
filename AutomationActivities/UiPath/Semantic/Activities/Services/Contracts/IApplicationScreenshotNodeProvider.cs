/*
 * Declares asynchronous queries on an application node: getting a screenshot node and testing for
 * an image viewer.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IApplicationScreenshotNodeProvider
{
    Task<IUiNodeX> TryGetScreenshotNode(IUiNodeX appNode);

    Task<bool> IsImageViewer(IUiNodeX appNode);
}
