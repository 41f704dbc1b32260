/*
 * Never shows a Google sign-in window and always reports false to the caller.
 */
using UiPath.Semantic.Activities.Services.GoogleSheets;

namespace UiPath.Semantic.Activities.Services.NoImpl;

internal class GoogleSheetsUserConsentServiceNoImpl : IGoogleSheetsUserConsentService
{
    public bool ShowSignInWithGoogleWindow()
    {
        return false;
    }
}
