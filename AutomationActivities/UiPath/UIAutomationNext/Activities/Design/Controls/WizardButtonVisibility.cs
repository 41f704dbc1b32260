namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// Describes the state (visible or no) of a button.
    /// </summary>
    public enum WizardButtonVisibility
    {
        /// <summary>
        /// Inherited is zero, so buttons default to Inherited.
        /// </summary>
        Inherited,
        Visible,
        Hidden,
        Collapsed
    }
}
