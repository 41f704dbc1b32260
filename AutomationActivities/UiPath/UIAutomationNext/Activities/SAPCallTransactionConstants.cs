using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// The prefixes that the call transaction activity offers before a transaction code: /n ends the
/// current transaction and starts the new one, /o starts it in a new session, /* skips its first
/// screen. The first is the default.
/// </summary>
internal static class SAPCallTransactionConstants
{
    public static readonly IReadOnlyList<string> DefaultPrefixes = new[] { "/n", "/o", "/*" };
}
