/*
 * Helpers on ITargetAnchorable: passing telemetry data to the concrete TargetAnchorable, choosing
 * a taxonomy type, and building a design-time application from the target's scope selector and
 * browser URL.
 */
using System;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class TargetAnchorableExtensions
	{
		/// <summary>
		/// Keeps on the target what telemetry tells of the indicated element and of its site.
		/// </summary>
		public static void SetTelemetryInitialData(this ITargetAnchorable target, UiNodeTelemetryData nodeData, string websiteUrl)
		{
			(target as TargetAnchorable)?.SetTelemetryInitialData(nodeData, websiteUrl);
		}

		public static string GetTaxonomyType(this ITargetAnchorable target)
		{
			if (target == null) return null;

			// Semantic targets report the semantic element type; others report the plain element
			// type.
			if (!target.UsesSemantic())
			{
                return target.ElementType.ToTaxonomyType();
            }
            return target.SemanticElementType.ToTaxonomyType();

		}

		/// <summary>
		/// Resolved from ServiceResolver on first use, not when the class loads.
		/// </summary>
		private static readonly Lazy<ISelectorService> s_selectorService = new(ServiceResolver.Get<ISelectorService>);

		public static ITargetApp GetLooseTargetApp(this ITargetAnchorable target, IVariablesProvider variablesProvider, Activities.NApplicationCard owner = null)
		{
			if (target == null) return null;

			var app = new TargetApp
			{
				Selector = target.ScopeSelectorArgument.Clone(), 
				Url = target.BrowserURL,
				BrowserType = s_selectorService.Value.GetBrowserType(target.ScopeSelector, false),
			}.ToDesignTargetApp(owner, variablesProvider);
			// Marks the app as derived from the target; with a null owner, ToDesignTargetApp falls
			// back to a new card set to AttachToExisting.
			app.IsInferredFromTarget = true;
			return app;
		}
	}
}
