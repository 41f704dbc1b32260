using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    /// <summary>
    /// The application that an activity works in, with its values read for one run.
    /// </summary>
    internal static class TargetAppRuntimeExtensions
    {
        /// <summary>
        /// A card's application, its arguments read from the context and its modes taken from the
        /// card; the browser and the title come from the selector when it parses.
        /// </summary>
        public static ITargetApp ToRuntimeTargetApp(this TargetApp targetApp, IActivityContextWrapper context, NApplicationCard owner, ISelectorService selectorService)
        {
            var selector = targetApp.Selector?.Get(context);
            // The card's browser type is only a fallback. A selector that parses with at least one
            // tag replaces it and also supplies the title.
            var app = CreateTargetApp(selector, targetApp.BrowserType, selectorService);
            app.Url = targetApp.Url?.Get(context);
            app.FilePath = targetApp.FilePath?.Get(context);
            app.Arguments = targetApp.Arguments?.Get(context);
            app.WorkingDirectory = targetApp.WorkingDirectory?.Get(context);
            app.InformativeScreenshot = targetApp.InformativeScreenshot;
            app.IconBase64 = targetApp.IconBase64;
            app.IsExactTitleEnabled = targetApp.IsExactTitleEnabled;
            app.Reference = targetApp.Reference;
            app.ContentHash = targetApp.ContentHash;
            app.Area = targetApp.Area;
            app.Version = targetApp.Version;
            app.InteractionMode = owner.InteractionMode;
            app.AttachMode = owner.AttachMode;
            // Unset open and close modes fall back to opening the app only when it is not already
            // open, and to no operation at the end.
            app.OpenMode = owner.OpenMode?.Get(context) ?? NAppOpenMode.OpenIfNotOpen;
            app.CloseMode = owner.CloseMode?.Get(context) ?? NAppCloseMode.NoOperation;
            app.ResizeMode = owner.WindowResize;
            app.Timeout = owner.Timeout.GetAsMilliseconds(context);
            // An unset ContinueOnError reads as false.
            app.ContinueOnError = owner.ContinueOnError?.Get(context) ?? default;
            app.EnableForegroundChecks = true;
            // This is read after CreateTargetApp, so the browser type taken from the selector
            // decides whether attaching to the active tab is allowed.
            app.AttachActiveTabMode = app.BrowserType == NBrowserType.None ? AttachToActiveTabMode.NotAllowed : AttachToActiveTabMode.Allowed;

            // The browser settings apply only to browsers: incognito, the drivers, and the user
            // data folder.
            if (app.BrowserType != NBrowserType.None)
            {
                // Only an explicit true sets incognito; an unset argument leaves the flag off.
                if (owner.IsIncognito?.Get(context) == true)
                {
                    app.BrowserFlags |= NBrowserFlags.CreateIncognito;
                }

                var driverMode = owner.WebDriverMode?.Get(context) ?? NWebDriverMode.Default;
                // AppOnlyNoExtension sets both UseBrowserDrivers and NoExtensions. Default and any
                // other mode add no driver flags.
                if (driverMode is NWebDriverMode.AppAndExtension or NWebDriverMode.AppOnlyNoExtension)
                {
                    app.BrowserFlags |= NBrowserFlags.UseBrowserDrivers;
                    if (driverMode is NWebDriverMode.AppOnlyNoExtension)
                    {
                        app.BrowserFlags |= NBrowserFlags.NoExtensions;
                    }
                }

                app.FolderMode = owner.UserDataFolderMode?.Get(context) ?? default;
                app.FolderPath = owner.UserDataFolderPath?.Get(context);
            }

            return app;
        }

        /// <summary>
        /// The application of a target that stands without a card: its window selector, attached
        /// to and never opened or closed.
        /// </summary>
        public static ITargetApp ToRuntimeTargetApp(this ITargetAnchorable target, ISelectorService selectorService, NAppAttachMode attachMode, int timeout)
        {
            // NBrowserType.None holds only when the scope selector does not parse; a browser
            // selector still yields its browser type.
            var app = CreateTargetApp(target.ScopeSelector, NBrowserType.None, selectorService);
            app.AttachMode = attachMode;
            app.OpenMode = NAppOpenMode.NeverOpen;
            app.CloseMode = NAppCloseMode.NeverClose;
            app.Timeout = timeout;
            app.IsInferredFromTarget = true;
            app.EnableForegroundChecks = true;
            return app;
        }

        private static TargetAppModel CreateTargetApp(string selector, NBrowserType browserType, ISelectorService selectorService)
        {
            string title = null;
            // A blank selector, one that does not parse, or one with no tags keeps the given
            // browser type and a null title.
            if (!string.IsNullOrWhiteSpace(selector) && selectorService.TryCreate(selector, out var model) && model.Tags.Count > 0)
            {
                browserType = selectorService.GetBrowserType(model);
                title = selectorService.GetTitle(model);
            }

            return new TargetAppModel
            {
                Selector = selector,
                BrowserType = browserType,
                Title = title
            };
        }
    }
}
