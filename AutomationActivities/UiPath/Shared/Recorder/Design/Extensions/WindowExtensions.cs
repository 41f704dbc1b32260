using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using UiPath.Shared.Recorder.Design.AttachedProperties;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using Button = System.Windows.Controls.Button;
using Point = System.Drawing.Point;

namespace UiPath.Shared.Recorder.Design.Extensions
{
    internal static class WindowExtensions
    {
        /// <summary>
        /// The native handle of a WPF window, created now if the window has none yet.
        /// </summary>
        public static IntPtr EnsureHandle(this Window window) => new WindowInteropHelper(window).EnsureHandle();

        /// <summary>
        /// The native handle of a WPF window, or the first cached one; false while it has none.
        /// </summary>
        public static bool TryGetHandle(this IWindow window, out IntPtr handle)
        {
            handle = window switch
            {
                Window wpfWindow => new WindowInteropHelper(wpfWindow).Handle,
                IWindowWithCachedHandles cached => cached.WindowHandles?.FirstOrDefault() ?? IntPtr.Zero,
                _ => IntPtr.Zero,
            };
            return handle != IntPtr.Zero;
        }

        /// <summary>
        /// Marks as hovered the button under the point, in the window's own coordinates, and every
        /// other button as not hovered.
        /// </summary>
        public static void UpdateSimulateHoverByPoint(this IWindow window, Point clientPoint)
        {
            if (window is not Window wpfWindow)
            {
                return;
            }

            var hovered = GetButtonAt(wpfWindow, clientPoint);
            foreach (var button in wpfWindow.GetAllVisual<Button>())
            {
                SimulatedHover.SetIsSimulatedHover(button, ReferenceEquals(button, hovered));
            }
        }

        /// <summary>
        /// Runs the command of the enabled button under the point; false when there is none or it
        /// cannot run.
        /// </summary>
        public static bool ExecuteButtonCommandByPoint(this IWindow window, Point clientPoint)
        {
            if (window is not Window wpfWindow || GetButtonAt(wpfWindow, clientPoint) is not { IsEnabled: true } button)
            {
                return false;
            }

            var command = button.Command;
            if (command == null || !command.CanExecute(button.CommandParameter))
            {
                return false;
            }

            command.Execute(button.CommandParameter);
            return true;
        }

        private static Button GetButtonAt(Window window, Point clientPoint)
        {
            var hit = window.InputHitTest(new System.Windows.Point(clientPoint.X, clientPoint.Y)) as DependencyObject;
            while (hit != null && hit is not Button)
            {
                hit = hit is Visual ? VisualTreeHelper.GetParent(hit) : LogicalTreeHelper.GetParent(hit);
            }

            return hit as Button;
        }

        /// <summary>The nearest ancestor of the type, up the visual tree or, past it, the logical one; null when none.</summary>
        public static T GetParent<T>(this DependencyObject element)
            where T : DependencyObject
        {
            var parent = element == null ? null : element is Visual ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            while (parent != null && parent is not T)
            {
                parent = parent is Visual ? VisualTreeHelper.GetParent(parent) ?? LogicalTreeHelper.GetParent(parent) : LogicalTreeHelper.GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>The elements of the type anywhere in the logical tree under the parent.</summary>
        public static System.Collections.Generic.IEnumerable<T> GetAllLogical<T>(this DependencyObject parent)
            where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is T match)
                {
                    yield return match;
                }

                foreach (var descendant in child.GetAllLogical<T>())
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The elements of the type anywhere in the visual tree under the parent.</summary>
        public static System.Collections.Generic.IEnumerable<T> GetAllVisual<T>(this DependencyObject parent)
            where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                {
                    yield return match;
                }

                foreach (var descendant in child.GetAllVisual<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
