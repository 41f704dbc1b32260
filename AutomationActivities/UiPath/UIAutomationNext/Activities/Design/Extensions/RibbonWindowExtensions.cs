/*
 * Adjusts an Actipro RibbonWindow's look. TrySetTitleBarLeftContentTemplate sets a title bar
 * template through reflection, with the property found once and cached, and does nothing when the
 * property is missing or throws. EnsureApolloTheme acts only when ThemeService.UseApolloTheme is
 * set: it hides the title bar and then removes the frame, overriding theme brush keys in the
 * window's own Resources so only this window is affected.
 */
using System.Reflection;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using System;
using UiPath.UIAutomationNext.Activities.Design.Services;
using ActiproSoftware.Windows.Themes;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class RibbonWindowExtensions
	{
		private const string TitleBarLeftContentTemplatePropertyName = "TitleBarLeftContentTemplate";
		/// <summary>
		/// Lazy runs the lookup once, on first use; when RibbonWindow has no public instance
		/// property of that name, Value is null and every later call returns at once.
		/// </summary>
		private static readonly Lazy<PropertyInfo> s_titleBarLeftContentTemplateProperty =
			new Lazy<PropertyInfo>(GetTitleBarLeftContentTemplateProperty);

		public static void TrySetTitleBarLeftContentTemplate(this RibbonWindow window, DataTemplate template)
		{
			try
			{
				// The template is only replaced when the property exists and already holds a
				// value; a null current value leaves the window unchanged.
				if (s_titleBarLeftContentTemplateProperty.Value?.GetValue(window) == null)
				{
					return;
				}

				s_titleBarLeftContentTemplateProperty.Value?.SetValue(window, template);
			}
			catch
			{
				// Don't crash if property or value doesn't exists
			}
		}

		public static void EnsureApolloTheme(this RibbonWindow window)
		{
			if (!ThemeService.UseApolloTheme)
			{
				return;
			}

			HideTitleBar(window);
			HideBorders(window);
		}

		private static void HideBorders(this RibbonWindow window)
		{
			window.WindowStyle = WindowStyle.None;
			// In WPF, AllowsTransparency needs WindowStyle None and cannot change after the window
			// is shown, so this must run before the window appears.
			window.AllowsTransparency = true;

			// Every border key gets the theme's normal window background brush, so the frame takes
			// the background's color.
			var windowBorderBrush = ThemeService.TryFindResource<System.Windows.Media.SolidColorBrush>(
				AssetResourceKeys.WindowBackgroundNormalBrushKey);
			window.Resources[AssetResourceKeys.WindowBorderActiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowBorderInactiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowBackgroundNormalBrushKey] = windowBorderBrush;

			window.Resources[AssetResourceKeys.WindowBorderActiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowBorderInactiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderBottomActiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderBottomInactiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderLeftActiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderLeftInactiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderRightActiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderRightInactiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderTopActiveBrushKey] = windowBorderBrush;
			window.Resources[AssetResourceKeys.WindowInnerBorderTopInactiveBrushKey] = windowBorderBrush;
		}

		private static void HideTitleBar(this RibbonWindow window)
		{
			window.IsTitleBarVisible = false;
			// Both the active and the inactive title bar backgrounds become transparent, whichever
			// state the window is in.
			window.Resources[AssetResourceKeys.WindowTitleBarBackgroundActiveBrushKey] = System.Windows.Media.Brushes.Transparent;
			window.Resources[AssetResourceKeys.WindowTitleBarBackgroundInactiveBrushKey] = System.Windows.Media.Brushes.Transparent;
		}

		private static PropertyInfo GetTitleBarLeftContentTemplateProperty()
		{
			return GetProperty<RibbonWindow>(TitleBarLeftContentTemplatePropertyName);
		}

		private static PropertyInfo GetProperty<T>(string name)
		{
			return typeof(T).GetProperty(name,
				BindingFlags.Public | BindingFlags.Instance);
		}
	}
}
