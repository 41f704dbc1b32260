/*
 * An attached WPF property that lets an element drag the window it sits in by the left mouse
 * button. Turning the property on subscribes a MouseLeftButtonDown handler on the element. That
 * handler restores a maximized window and runs the blocking DragMove loop while it listens to
 * LocationChanged. It marks the click handled only when the window actually moved.
 */
namespace UiPath.ClipboardAI.Behaviors
{
	using System;
	using System.Windows;
	using System.Windows.Input;

	internal class DragWindowBehavior
	{
		private static bool s_windowMoved;

		public static readonly DependencyProperty IsEnabledProperty =
			DependencyProperty.RegisterAttached(
				"IsEnabled",
				typeof(bool),
				typeof(DragWindowBehavior),
				new FrameworkPropertyMetadata(IsEnabledChanged));

		public static bool GetIsEnabled(DependencyObject element)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			return (bool)element.GetValue(IsEnabledProperty);
		}

		public static void SetIsEnabled(DependencyObject element, bool? value)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			element.SetValue(IsEnabledProperty, value);
		}

		/// <summary>
		/// WPF calls this only when the value changes, so setting true twice does not add the
		/// handler twice. The element must be a FrameworkElement or the cast throws.
		/// </summary>
		private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var fe = (FrameworkElement)d;

			if (e.NewValue != null && (bool)e.NewValue)
				fe.MouseLeftButtonDown += OnMouseLeftButtonDown;
			else
				fe.MouseLeftButtonDown -= OnMouseLeftButtonDown;
		}

		private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var fe = (FrameworkElement)sender;

			if (e.Handled)
				return;

			var window = Window.GetWindow(fe);

			if (window is null)
				return;

			if (window.WindowState == WindowState.Maximized)
				window.WindowState = WindowState.Normal;

			// The static flag is reset for each drag. DragMove returns only after the button is
			// released, so the LocationChanged handler can be detached right after it.
			s_windowMoved = false;
			window.LocationChanged += WindowOnLocationChanged;
			window.DragMove();
			window.LocationChanged -= WindowOnLocationChanged;

			// A click that does not move the window stays unhandled, so later handlers on the
			// event route still receive it.
			if (s_windowMoved)
				e.Handled = true;
		}

		private static void WindowOnLocationChanged(object sender, EventArgs e)
		{
			s_windowMoved = true;
		}
	}
}
