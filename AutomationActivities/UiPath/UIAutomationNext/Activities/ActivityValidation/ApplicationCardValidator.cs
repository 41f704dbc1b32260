/*
 * Checks an NApplicationCard at design time and yields errors and warnings about its
 * configuration. Connection and OCR checks run first. A card bound to an input UI element then
 * gets at most an open-mode warning. Otherwise the card needs a target application with a
 * selector. When that selector is a literal that parses, the browser type derived from it drives
 * the file path, URL, user data folder, interaction mode and web driver checks. The window restore
 * check runs last unless an earlier step stopped validation.
 */
using System.Activities;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Shared.Activities;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

using Properties = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

internal class ApplicationCardValidator : IActivityValidator
{
    private readonly ISelectorService _selectorService;

    public ApplicationCardValidator(ISelectorService selectorService)
    {
        _selectorService = selectorService;
    }

    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        // Any activity other than an NApplicationCard makes this cast throw InvalidCastException.
        var model = (NApplicationCard)activity;

        if (Features.EnableUserConnection &&
            model.IsAuthenticationRequired &&
            model.ConnectionId.IsEmpty())
        {
            yield return ActivityValidationMessage.Error(Properties.UserConnectionNotConfigured);
        }

        if (model.OCREngine != null && model.OCREngine.Handler == null)
        {
            yield return ActivityValidationMessage.Error(Properties.OCREngineRequired);
        }

        // Stays null when OpenMode holds no value under the key; null is treated like Auto below,
        // so it triggers no open-mode messages.
        NAppOpenMode? openMode = null;
        
        if (model.OpenMode.TryGetValue(Property.OpenMode.Key, out NAppOpenMode _openMode))
        {
            openMode = _openMode;
        }
        
        // An input UI element replaces the target application, so the remaining target checks are
        // skipped.
        if (!model.InUiElement.IsEmpty())
        {
            if (openMode is { } m && m != NAppOpenMode.Auto)
            {
                yield return ActivityValidationMessage.Warning(Properties.ApplicationCardOpenModeIgnored);
            }

            yield break;
        }

        if (model.TargetApp == null)
        {
            yield return ActivityValidationMessage.Error(Properties.ApplicationCardNotConfigured);
            yield break;
        }

        var selector = model.TargetApp.Selector;

        if (selector.IsEmpty())
        {
            yield return ActivityValidationMessage.Error(Properties.ApplicationCardNotConfigured);
            yield break;
        }

        // A non-literal selector, such as a variable, cannot be checked here; the browser checks
        // are skipped and only the window check runs.
        if (selector.TryGetInArgumentValue(out var selectorString))
        {
            if (!_selectorService.TryCreate(selectorString, out var _))
            {
                yield return ActivityValidationMessage.Error(string.Format(Properties.SelectorIsInvalid,
                    Properties.PropertyTargetApplication + "." + Properties.PropertySelector));

                yield break;
            }

            var browserType = _selectorService.GetBrowserType(selectorString, true);
            // NBrowserType.Default means the selector targets a desktop application, so FilePath
            // is the field that matters; for a browser, Url is.
            var isBrowser = browserType != NBrowserType.Default;

            var isFilePathEmpty = !isBrowser && model.TargetApp.FilePath.IsEmpty();
            var isUrlEmpty = isBrowser && model.TargetApp.Url.IsEmpty();

            if (openMode is { } mode && mode != NAppOpenMode.Auto)
            {
                // For a desktop selector with an empty FilePath, open mode Browser gives a warning
                // and any other non-Auto mode gives an error.
                if (isFilePathEmpty)
                {
                    if (openMode == NAppOpenMode.Browser)
                    {
                        yield return ActivityValidationMessage.Warning(
                            string.Format(Properties.ThisIsRequired, Properties.PropertyFilePath));
                    }
                    else
                    {
                        yield return ActivityValidationMessage.Error(
                            string.Format(Properties.ThisIsRequired, Properties.PropertyFilePath));
                    }
                }

                if (isUrlEmpty)
                {
                    yield return ActivityValidationMessage.Warning(
                        string.Format(Properties.ThisIsRequired, Properties.PropertyUrl));
                }
            }

            // Registering a user data folder is accepted only for Chrome, Edge and Firefox.
            if (isBrowser &&
                model.UserDataFolderMode.GetArgumentLiteralValue() ==
                BrowserUserDataFolderMode.RegisterUserDataFolder &&
                browserType is not (NBrowserType.Chrome or NBrowserType.Edge or NBrowserType.Firefox))
            {
                yield return ActivityValidationMessage.Error(Properties.PropertyUserDataFolderNotSupported);
            }

            // Instantaneous mode is an error unless IsChromium reports the browser type as
            // Chromium-based, which includes non-browser targets.
            if (model.InteractionMode == NInteractionMode.Instantaneous &&
                !browserType.IsChromium())
            {
                yield return ActivityValidationMessage.Error(
                    string.Format(Properties.PropertyInteractionModeDebuggerNotSupported,
                        Properties.InteractionModeDebuggerApi));
            }

            var webDriverMode = model.WebDriverMode.GetArgumentLiteralValue();

            // Default and ChromeDevTools web driver modes are errors for Safari.
            if ((webDriverMode is NWebDriverMode.Default or NWebDriverMode.ChromeDevTools) &&
                browserType == NBrowserType.Safari)
            {
                yield return ActivityValidationMessage.Error(Properties.PropertyUseWebDriverNotSupported);
            }
        }

        // Restore needs a stored area, so an empty rectangle gives a warning.
        if (model.WindowResize == NWindowResize.Restore && model.TargetApp.Area == Rectangle.Empty)
        {
            yield return ActivityValidationMessage.Warning(Properties.WindowResizeRestoreAreaInvalid);
        }
    }
}
