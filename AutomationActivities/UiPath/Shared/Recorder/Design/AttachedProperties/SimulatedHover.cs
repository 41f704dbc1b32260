using System.Windows;

namespace UiPath.Shared.Recorder.Design.AttachedProperties
{
    /// <summary>
    /// Marks a button as hovered while the real mouse input goes to the application under the
    /// overlay; the button's style shows it as under the mouse.
    /// </summary>
    internal static class SimulatedHover
    {
        public static readonly DependencyProperty IsSimulatedHoverProperty = DependencyProperty.RegisterAttached(
            "IsSimulatedHover", typeof(bool), typeof(SimulatedHover), new PropertyMetadata(false));

        public static bool GetIsSimulatedHover(DependencyObject element) => (bool)element.GetValue(IsSimulatedHoverProperty);

        public static void SetIsSimulatedHover(DependencyObject element, bool value) => element.SetValue(IsSimulatedHoverProperty, value);
    }
}
