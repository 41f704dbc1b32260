using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The designers' web view host, one for the session.
/// </summary>
internal class WebViewService : IWebViewService
{
}
