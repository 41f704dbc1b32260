namespace UiPath.UIAutomationNext.Enums
{
    public enum NChildInteractionMode
    {
        /// <summary>
        /// Automatic is 0, the mode an unset child interaction takes.
        /// </summary>
        Automatic,
        HardwareEvents,
        Simulate,
        SimulateOrWindowMessages,
        BestSuitable,
        Double,
        UIA,
        OutOfProcess,
        NInternal,
    }
}
