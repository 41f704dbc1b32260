namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// This is a temporary shortcut to make SelectionEditor work with
    /// the state of headless interaction
    /// Give a hint for visibility toggle in originally the live () interaction mode but non-interactive
    /// The purpose is to keep what has been visible (everything) so far as is,
    /// without waiting for the screen render again after pressing ESC
    /// </summary>
    internal interface ISelectionScreenState
    {
        /// <summary>
        /// Settable from outside, so any holder of the state can switch live mode.
        /// </summary>
        bool IsLive { get; set; }
    }
}
