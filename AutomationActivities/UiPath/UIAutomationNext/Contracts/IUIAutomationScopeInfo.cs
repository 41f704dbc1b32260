namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A scope around an activity that its targets may be found in: its name, and the guid that the
/// activity stores to refer to it.
/// </summary>
internal interface IUIAutomationScopeInfo
{
    string DisplayName { get; }

    string ScopeGuid { get; }

    /// <summary>The scope is identified by a variable, so its guid is stored as a value argument.</summary>
    bool IsIdentifierVariable { get; }
}
