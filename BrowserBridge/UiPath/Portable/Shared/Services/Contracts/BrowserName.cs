/*
 * Known browsers, with CustomBrowser standing for any other browser.
 */
namespace UiPath.Portable.Shared.Services.Contracts;

enum BrowserName
{
    Chrome,
    MsEdge,
    Firefox,
    Safari,
    CustomBrowser
}
