namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How an action sends its input to the target. Default (0) leaves the choice to the
    /// application card; Undefined marks a method not known yet.
    /// </summary>
    public enum InputMethod
    {
        Default,
        Undefined,
        HardwareEvents,
        SimulateEvents,
        Simulate,
        SimulateMouse,
        Synthetic,
        Event,
        WindowMessages,
        Win,
        BackgroundWin,
        BackgroundEvents,
        AppMessages,
        CDPWindowMessages,
        ChromiumApi,
        Debugger,
        Driver,
        Direct,
        SetFocus,
        Semantic,
        ACTIONS,
        UIAutomation,
        AutoFallback,
        Win32,
        BackgroundWin32,
        DEBUGGER_API,
    }
}
