namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// View model used for storing scraping table specific options. Common functionality goes here as well.
/// </summary>
internal class ScrapeSettings : BaseViewModel
{
    /// <summary>
    /// Indicates if the driver supports auto extraction.
    /// </summary>
    private bool _autoExtract;

    /// <summary>
    /// Gets or sets a value indicating whether to use AutoExtract or not.
    /// </summary>
    public bool AutoExtract
    {
        get => _autoExtract;
        set => SetIfChanged(value, ref _autoExtract);
    }
}
