namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The selector of an application's main window, and whether its title must match exactly,
    /// by which the window is found again.
    /// </summary>
    internal class AppInstanceAutoRecoveryInfo
    {
        public AppInstanceAutoRecoveryInfo(string selector, bool isExactTitleEnabled)
        {
            Selector = selector;
            IsExactTitleEnabled = isExactTitleEnabled;
        }

        public string Selector { get; }

        public bool IsExactTitleEnabled { get; }
    }
}
