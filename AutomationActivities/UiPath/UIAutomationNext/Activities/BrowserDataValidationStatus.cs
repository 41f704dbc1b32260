using System;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Unlike ActivityValidationStatus, None occupies bit 0 here, so test for it with HasFlag rather
/// than comparing with zero.
/// </summary>
[Flags]
internal enum BrowserDataValidationStatus
{
    /// <summary>
    /// Activity has a default, empty target
    /// </summary>
    None = 1 << 0,

    /// <summary>
    /// Activity Selector specify a valid card
    /// </summary>
    CardFound = 1 << 1,

    /// <summary>
    /// Activity Selector specify a compatible browser card
    /// </summary>
    CardIsCompatibleBrowser = 1 << 2,

    /// <summary>
    /// Activity Selector specify a scope window
    /// </summary>
    BrowserScopeFound = 1 << 3,
}
