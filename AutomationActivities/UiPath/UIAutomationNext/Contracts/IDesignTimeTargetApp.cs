namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What only the designers set on an application: the pages of its tabs and how long the design
/// time search and opening may take, in milliseconds.
/// </summary>
internal interface IDesignTimeTargetApp
{
    IEnumerable<string> Urls { get; set; }

    int FindTimeout { get; set; }

    int OpenTimeout { get; set; }
}
