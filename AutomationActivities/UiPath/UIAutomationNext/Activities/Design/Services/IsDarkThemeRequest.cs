/*
 * A request with no payload whose base receives the name "isDarkTheme".
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal record IsDarkThemeRequest() : UiaSkeletonBaseRequest("isDarkTheme");
}
