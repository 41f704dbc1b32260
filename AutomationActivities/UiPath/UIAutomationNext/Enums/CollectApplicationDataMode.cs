namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// How the recorder makes the application of a newly picked window.
/// </summary>
public enum CollectApplicationDataMode
{
    /// <summary>The application is read from the window as it is.</summary>
    Default,

    /// <summary>The application is created by the driver and attached by annotation.</summary>
    AnnotateApp
}
