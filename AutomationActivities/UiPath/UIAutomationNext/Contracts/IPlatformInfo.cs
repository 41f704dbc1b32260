namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Where the designers run: the kind of designer that hosts them, and whether it runs in a
/// browser.
/// </summary>
internal interface IPlatformInfo
{
    DesignEnvironment DesignEnvironment { get; }

    bool IsBrowser { get; }
}
