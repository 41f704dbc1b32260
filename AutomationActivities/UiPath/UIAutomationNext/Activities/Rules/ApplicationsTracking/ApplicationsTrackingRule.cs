/*
 * Builds a project-wide metadata rule that reports which application each NApplicationCard
 * activity in every workflow opens. Inspect flattens the messages GetMessages yields per workflow,
 * one UseApplicationMessage for each card that has a target application. The message carries the
 * URL, file path and arguments taken by GetValue. The executable name comes first from the
 * target's selector and otherwise from the file path. That name decides the ApplicationType
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;

namespace UiPath.UIAutomationNext.Activities.Rules.ApplicationsTracking
{
	internal static class ApplicationsTrackingRule
	{
		/// <summary>
		/// Compared against the Type string of each activity model, so a card matches only when the
		/// two strings are exactly equal.
		/// </summary>
		private static readonly string s_applicationCardType = typeof(NApplicationCard).AssemblyQualifiedName;
		private const string RuleId = "UI-MTD-001";

		internal static Metadata<IProjectModel> Get() => new Metadata<IProjectModel>(
			UiPath_UIAutomationNext.UI_MTD_001_Name,
			RuleId,
			Inspect)
		{
			ApplicableScopes = new List<string>() { "BusinessRule", "DevelopmentRule" },
		};

		private static MetadataResult Inspect(IProjectModel project, Metadata metadata)
		{
			return new MetadataResult()
			{
				MetadataMessages = project.Workflows.SelectMany(GetMessages).ToList()
			};
		}

		private static IEnumerable<MetadataMessage> GetMessages(IWorkflowModel workflowModel)
		{
			foreach (var applicationCard in workflowModel.Root.GetActivities().Where(act => act.Type == s_applicationCardType))
			{
				var targetApplication = applicationCard.GetProperty(UiPath_UIAutomationNext.PropertyTargetApplication);

				// A card without a target application property produces no message.
				if (targetApplication != null)
				{
					var applicationModel = new UseApplicationMessage()
					{
						Url = GetValue(targetApplication, UiPath_UIAutomationNext.PropertyUrl),
						ExecutablePath = GetValue(targetApplication, UiPath_UIAutomationNext.PropertyFilePath),
						Arguments = GetValue(targetApplication, UiPath_UIAutomationNext.PropertyArguments),
						ApplicationType = "WindowsApplication"
					};

					// When the selector yields several application names, the last one is used;
					// with none, exeName is null and the file path is tried instead.
					var exeName = RulesSelectorHelper
						.GetAppNames(targetApplication.GetArgument(UiPath_UIAutomationNext.PropertySelector)?.DefinedExpression)
						.LastOrDefault();
					// A name from the selector replaces the configured path: if the selector
					// yields "app.exe" for a card whose path is "C:\Tools\app.exe", ExecutablePath
					// is rebuilt below with the value "app.exe".
					if (!exeName.IsNullOrEmpty())
						applicationModel.ExecutablePath = null;
					else
						exeName = GetFileName(applicationModel.ExecutablePath?.Value);

					if (!exeName.IsNullOrEmpty())
					{
						if (applicationModel.ExecutablePath == null)
						{
							applicationModel.ExecutablePath = new UseAplicationResource()
							{
								Value = exeName, IsExpression = !(targetApplication.GetArgument(UiPath_UIAutomationNext.PropertySelector).HasLiteralExpression ?? false)
							};
						}
						
						applicationModel.ApplicationType = GetApplicationType(exeName);
					}

					yield return applicationModel;
				}
			}
		}

		/// <summary>
		/// Returns null for a blank path. Otherwise it unquotes the path and keeps its last
		/// segment. Any exception from that step is traced and also turns into null.
		/// </summary>
		private static string GetFileName(string executablePath)
		{
			if (string.IsNullOrWhiteSpace(executablePath))
				return null;

			try
			{
				return Path.GetFileName(executablePath.Unquote());
			}
			catch (Exception e)
			{
				e.Trace(TraceEventType.Error);
				return null;
			}
		}

		/// <summary>
		/// Returns null when the argument is missing or its expression is blank, so the message
		/// leaves that field unset.
		/// </summary>
		private static UseAplicationResource GetValue(IPropertyModel targetApp, string propertyDisplayName)
		{
			var argument = targetApp.GetArgument(propertyDisplayName);
			if (string.IsNullOrWhiteSpace(argument?.DefinedExpression))
				return null;

			var value = new UseAplicationResource
			{
				Value = argument.DefinedExpression,
				IsExpression = !(argument.HasLiteralExpression ?? false)
			};

			return value;
		}

		/// <summary>
		/// The match is exact and case-sensitive, so "Chrome.exe" falls through to
		/// "WindowsApplication".
		/// </summary>
		private static string GetApplicationType(string exeName)
		{
			if (exeName == "chrome.exe")
				return "Chrome";
			if (exeName == "firefox.exe")
				return "Firefox";
			if (exeName == "iexplore.exe")
				return "InternetExplorer";
			return exeName == "msedge.exe" ? "Edge" : "WindowsApplication";
		}
	}
}
