using System.Globalization;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Models;
using DriverRuntime = UiPath.Interop.Shared.Runtime.DriverRuntime;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// How the indicate-at-runtime client starts: theme, folders, driver, cultures, project framework and the job's context.
/// </summary>
internal class UIAClientConfig
{
    public Language Language { get; set; }

    public Theme Theme { get; set; }

    public string ProjectDirectory { get; set; }

    public DriverRuntime DriverInfo { get; set; }

    public string RootDirectory { get; set; }

    public CultureInfo CurrentCulture { get; set; }

    public CultureInfo CurrentUICulture { get; set; }

    public ProjectTargetFramework TargetFramework { get; set; }

    public bool EnableSapIntegration { get; set; }

    public OperationContextParameters OperationContextParameters { get; set; }
}
