using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// The browsers whose session data (cookies, storage) Get and Set Browser Data read and restore.
/// </summary>
internal static class BrowserDataTypes
{
    public static readonly IReadOnlyList<NBrowserType> Data = new[] { NBrowserType.Chrome, NBrowserType.Edge, NBrowserType.ChromeForTesting };
}
