using System;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// The native automation driver, loaded once for the process when it is first needed after
    /// the runtime's or the designers' start: its system object, which starts applications and
    /// browsers, and its desktop node, from which elements are found.
    /// </summary>
    internal static class AutomationDriver
    {
        private static readonly Lazy<(IUiSystem System, UiNode Desktop)> s_driver =
            new Lazy<(IUiSystem System, UiNode Desktop)>(() => (UiFactory.Instance.CreateSystem(), UiFactory.Instance.GetDesktop()));

        public static IUiSystem System => s_driver.Value.System;

        public static UiNode Desktop => s_driver.Value.Desktop;
    }
}
