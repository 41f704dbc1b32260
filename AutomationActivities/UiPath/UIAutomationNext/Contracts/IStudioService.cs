namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What the Studio that hosts the designers supports.
/// </summary>
internal interface IStudioService
{
    bool IsStudioX { get; }

    bool IsPortableProject { get; }

    bool IsPropertyPanelRefreshable { get; }

    bool IsCustomTypeGenerationSupported { get; }

    bool IsStandAloneTriggerSupported { get; }

    bool IsObjectRepositorySupported { get; }

    bool IsObjectRepositoryReadOnly { get; }

    bool IsObjectRepositoryEnforced { get; }

    UiPath.Core.Theme Theme { get; }

    /// <summary>
    /// The object library of the project; null when the host has none.
    /// </summary>
    UiPath.Shared.ObjectLibrary.ILibraryService LibraryService { get; }
}
