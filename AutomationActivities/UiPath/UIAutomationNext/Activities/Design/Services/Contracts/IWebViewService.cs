namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// The designers' web view host.
/// </summary>
internal interface IWebViewService
{
}
