namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Installs the Java bridge into a Java runtime.
/// </summary>
internal interface IJavaExtensionService
{
    /// <summary>True when the bridge was installed into the runtime at the path.</summary>
    bool Install(string jrePath);
}
