/*
 * Result codes for the browser extension, with explicit fixed numeric values.
 */
namespace UiPath.Portable.Shared.Browser;

enum ExtensionResponseCode
{
    Error_Timeout = 0,
    Error_NeedsScripts = 1,
    Success = 2,
    Error_StudioAlreadyConnected = 3,
    UnknownError = 4,
}
