/*
 * Converts between TargetApp, where an activity stores its application as in arguments, and the
 * designer's ITargetApp model. The owner-based ToDesignTargetApp does the work. It turns each
 * argument into text, either resolved against a variables provider or read as a literal. It then
 * derives the browser type and title from the selector, copies the application card's settings,
 * and pins the model to design-time behavior. The other overloads supply a default card and
 * provider, ToTargetApp goes the other way, and the remaining helpers read or inspect the stored
 * selector.
 */
using System.Activities;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.PropertySettings;
using ApplicationCard = UiPath.UIAutomationNext.Activities.NApplicationCard;
using System;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class TargetAppExtensions
	{
		private static readonly Lazy<ISelectorService> s_selectorService = new(ServiceResolver.Get<ISelectorService>);
		private static readonly Lazy<IArgumentStringViewService> s_argumentStringViewService = new(ServiceResolver.Get<IArgumentStringViewService>);

		/// <summary>
		/// Used when we don't have an application card as owner
		/// </summary>
		public static ITargetApp ToDesignTargetApp(this TargetApp targetApp, IVariablesProvider variablesProvider = null)
		{
			// The new card is non-null and the provider here is never null, so the call below
			// takes the resolving branch and does not come back to this overload.
			return targetApp.ToDesignTargetApp(
				new ApplicationCard
				{
					AttachMode = NAppAttachMode.AttachToExisting
				},
				variablesProvider ?? new DetachedVariablesProvider());
		}

		/// <summary>
		/// The application of a repository entry or of a bare TargetApp, resolved with the
		/// variables the entry keeps; null when it holds no application.
		/// </summary>
		public static ITargetApp ToDesignTargetApp(this IObjectReference reference)
		{
			return reference.GetTargetApp()?.ToDesignTargetApp(reference.GetVariablesProvider());
		}

		/// <summary>
		/// The application as an activity keeps it: its texts become literal arguments; the icon
		/// and content hash come along when it is the designer's model.
		/// </summary>
		public static TargetApp ToTargetApp(this ITargetApp targetApp)
		{
			// This is null when the app is not a TargetAppModel, which leaves IconBase64 and
			// ContentHash null.
			var model = targetApp as TargetAppModel;
			return new TargetApp
			{
				Selector = ToLiteral(targetApp.Selector),
				Url = ToLiteral(targetApp.Url),
				FilePath = ToLiteral(targetApp.FilePath),
				Arguments = ToLiteral(targetApp.Arguments),
				WorkingDirectory = ToLiteral(targetApp.WorkingDirectory),
				Title = targetApp.Title,
				InformativeScreenshot = targetApp.InformativeScreenshot,
				IconBase64 = model?.IconBase64,
				Reference = targetApp.Reference,
				ContentHash = model?.ContentHash,
				BrowserType = targetApp.BrowserType,
				IsExactTitleEnabled = targetApp.IsExactTitleEnabled,
				Area = targetApp.Area
			};
		}

		/// <summary>
		/// Null stays null, while an empty string still becomes a literal argument.
		/// </summary>
		private static InArgument<string> ToLiteral(string value) => value == null ? null : new InArgument<string>(value);

		public static ITargetApp ToDesignTargetApp(this TargetApp targetApp, ApplicationCard owner, IVariablesProvider variablesProvider = null)
		{
			if (owner == null)
			{
				return targetApp.ToDesignTargetApp(variablesProvider);
			}
			string selector;
			string filePath;
			string url;
			string arguments;
			string workingDirectory;
			string title = null;

			if (variablesProvider is not null)
			{
				// A value whose variables cannot all be resolved is set to null rather than kept
				// as partly resolved text; the same holds for each field below.
				selector = s_argumentStringViewService.Value.ArgumentToStringViewResolved(targetApp.Selector, variablesProvider, out var missingVariables);
				if (!missingVariables.IsNullOrEmpty())
				{
					selector = null;
				}
				filePath = s_argumentStringViewService.Value.ArgumentToStringViewResolved(targetApp.FilePath, variablesProvider, out missingVariables);
				if (!missingVariables.IsNullOrEmpty())
				{
					filePath = null;
				}
				url = s_argumentStringViewService.Value.ArgumentToStringViewResolved(targetApp.Url, variablesProvider, out missingVariables);
				if (!missingVariables.IsNullOrEmpty())
				{
					url = null;
				}
				arguments = s_argumentStringViewService.Value.ArgumentToStringViewResolved(targetApp.Arguments, variablesProvider, out missingVariables);
				if (!missingVariables.IsNullOrEmpty())
				{
					arguments = null;
				}
				workingDirectory = s_argumentStringViewService.Value.ArgumentToStringViewResolved(targetApp.WorkingDirectory, variablesProvider, out missingVariables);
				if (!missingVariables.IsNullOrEmpty())
				{
					workingDirectory = null;
				}

			}
			else
			{
				// Without a provider, only each argument's own value is read, with no variable
				// resolution.
				selector = targetApp.Selector.GetInArgumentValue();
				filePath = targetApp.FilePath.GetInArgumentValue();
				url = targetApp.Url.GetInArgumentValue();
				arguments = targetApp.Arguments.GetInArgumentValue();
				workingDirectory = targetApp.WorkingDirectory.GetInArgumentValue();
			}

			// The returned flag is not checked; the out value is used as is.
			ProjectSettings.TryGetValue(PropertySettings.Property.WebDriverAutoDownload, out bool defDownloadWebDriver);

			var browserType = targetApp.BrowserType;
			if (!string.IsNullOrWhiteSpace(selector) && s_selectorService.Value.TryCreate(selector, out var sel))
			{
				// The selector's browser type and title are used only when it parses and has at
				// least one tag; otherwise the stored BrowserType stays and the title stays null.
				if (sel.Tags.Count > 0)
				{
					browserType = s_selectorService.Value.GetBrowserType(sel);
					title = s_selectorService.Value.GetTitle(sel);
				}
			}

			ProjectSettings.TryGetValue(PropertySettings.Property.OpenBrowserTimeoutSeconds, out int openBrowserTimeoutSeconds);
			// The setting is in seconds and the model uses milliseconds: 30 becomes 30000.
			var openBrowserTimeoutMs = openBrowserTimeoutSeconds * 1000;

			// Attaching to the active tab is allowed only when the browser type is not None; the
			// open and close modes taken from the card here are replaced below.
			var app = new TargetAppModel
			{
				Selector = selector,
				InformativeScreenshot = targetApp.InformativeScreenshot,
				IconBase64 = targetApp.IconBase64,
				FilePath = filePath,
				WorkingDirectory = workingDirectory,
				Arguments = arguments,
				BrowserType = browserType,
				Url = url,
				IsExactTitleEnabled = targetApp.IsExactTitleEnabled,
				Reference = targetApp.Reference,
				ContentHash = targetApp.ContentHash,
				OpenMode = owner.OpenMode?.GetInArgumentValue() ?? NAppOpenMode.OpenIfNotOpen,
				CloseMode = owner.CloseMode?.GetInArgumentValue() ?? NAppCloseMode.NoOperation,
				InteractionMode = owner.InteractionMode,
				AttachMode = owner.AttachMode,
				BrowserFlags = GetBrowserFlags(owner),
				DownloadWebDriver = defDownloadWebDriver,
				AttachActiveTabMode = browserType == NBrowserType.None ? AttachToActiveTabMode.NotAllowed : AttachToActiveTabMode.Allowed,
				EnableForegroundChecks = true,
				Area = targetApp.Area,
				OpenBrowserTimeoutMs = openBrowserTimeoutMs,
				Title = title,
				Version = targetApp.Version
			};

			app.SetDesignTimeSelectorVariantTypes();

			// After the selector variant types are set, the model is forced to never open or close
			// the app, whatever the card's modes are.
			app.OpenMode = NAppOpenMode.NeverOpen;
			app.CloseMode = NAppCloseMode.NeverClose;

			// User data folder mode and path are copied only for browsers, and each only when the
			// card's value can be read; otherwise the model keeps its own default.
			if (browserType != NBrowserType.None)
			{
				if (owner.UserDataFolderMode.TryGetValue(Property.UserDataFolderMode.Key, out BrowserUserDataFolderMode folderMode))
				{
					app.FolderMode = folderMode;
				}

				if (owner.UserDataFolderPath.TryGetValue(Property.UserDataFolderPath.Key, out string folderPath))
				{
					app.FolderPath = folderPath;
				}
			}

			if (app is IDesignTimeTargetApp designtimeApp)
			{
				// a quick timeout so that we won't wait too much for the
				// process to respond, this is only used at design-time.
				designtimeApp.FindTimeout = 0;

				// set a higher timeout than usual since opening a
				// browser can take a few seconds.
				designtimeApp.OpenTimeout = 5_000;
			}
			return app;
		}

		public static bool IsNew(this TargetApp targetApp)
		{
			// Null gives false. The result is true only when Version is Legacy, exact title is
			// off, Area is empty, the five text arguments are empty and there is no screenshot.
			// Title, BrowserType and Reference are not checked.
			return
				targetApp is not null
				&& targetApp.Version == NTargetAppVersion.Legacy
				&& !targetApp.IsExactTitleEnabled
				&& targetApp.Area == System.Drawing.Rectangle.Empty
				&& targetApp.Selector.IsEmpty()
				&& targetApp.Url.IsEmpty()
				&& targetApp.Arguments.IsEmpty()
				&& targetApp.FilePath.IsEmpty()
				&& targetApp.WorkingDirectory.IsEmpty()
				&& targetApp.InformativeScreenshot == null;
		}

		public static string GetSelector(this TargetApp targetApp)
		{
			// Returns the selector as its text view; IsRemote and GetSelectorTitle both work on
			// this text.
			return s_argumentStringViewService.Value.ArgumentToStringView(targetApp.Selector);
		}

		public static bool IsRemote(this TargetApp targetApp)
		{
			return s_selectorService.Value.IsRemoteDesktopOrApplication(targetApp.GetSelector());
		}

		public static string GetSelectorTitle(this TargetApp targetApp)
		{
			return s_selectorService.Value.GetTitle(targetApp.GetSelector());
		}

		private static NBrowserFlags GetBrowserFlags(ApplicationCard owner)
		{
			var browserFlags = NBrowserFlags.None;

			// A null incognito value counts as false.
			if (owner.IsIncognito.GetInArgumentValue() == true)
			{
				browserFlags |= NBrowserFlags.CreateIncognito;
			}

			var driverMode = owner.WebDriverMode.GetInArgumentValue();

			// For example, incognito with AppOnlyNoExtension yields CreateIncognito,
			// UseBrowserDrivers and NoExtensions; any other driver mode adds no driver flags.
			if (driverMode is NWebDriverMode.AppAndExtension or NWebDriverMode.AppOnlyNoExtension)
			{
				browserFlags |= NBrowserFlags.UseBrowserDrivers;

				if (driverMode is NWebDriverMode.AppOnlyNoExtension)
				{
					browserFlags |= NBrowserFlags.NoExtensions;
				}
			}

			return browserFlags;
		}
	}
}
