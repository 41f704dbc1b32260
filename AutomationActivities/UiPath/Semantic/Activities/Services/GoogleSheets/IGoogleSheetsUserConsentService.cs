using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.NoImpl;

namespace UiPath.Semantic.Activities.Services.GoogleSheets;

/// <summary>
/// Shows the sign-in window synchronously and takes no token, so callers cannot cancel it.
/// </summary>
internal interface IGoogleSheetsUserConsentService
{
    bool ShowSignInWithGoogleWindow();
}
