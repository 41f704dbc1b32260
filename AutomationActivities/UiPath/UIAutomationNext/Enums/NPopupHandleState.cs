namespace UiPath.UIAutomationNext.Enums
{
    public enum NPopupHandleState
    {
        /// <summary>
        /// NotFound is 0, so an unset state reads as NotFound.
        /// </summary>
        NotFound,
        Handled,
        NotHandled,
        NotMatched,
        Success,
        Failed,
        InteractiveInFailed,
        TargetNotFound,
    }
}
