namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// Type of the actual Wizard page
    /// </summary>
    public enum WizardPageType
    {
        /// <summary>
        /// Exterior is zero, so an unset page type is Exterior.
        /// </summary>
        Exterior,
        Blank,
    }
}
