/*
 * Reads the project's expression language from the Studio workflow design API and caches it in
 * ProjectLanguage, passing it through ArgumentFactoryHelper so both hold the same value.
 */
using System;
using System.Diagnostics;
using UiPath.Shared.Activities.Services;
using UiPath.Studio.Activities.Api;

namespace UiPath.Core.Activities.Design.Services;

internal static class ProjectService
{
    public static Language ProjectLanguage { get; private set; }
    
    public static void Initialize(object api)
    {
        // Any other object, null included, returns at once and leaves ProjectLanguage unchanged.
        if (api is not IWorkflowDesignApi workflowDesignApi)
            return;
        
        try
        {
            ArgumentFactoryHelper.SetProjectLanguage(workflowDesignApi.ProjectPropertiesService.GetExpressionLanguage());
            ProjectLanguage = ArgumentFactoryHelper.ProjectLanguage;
        }
        catch (Exception ex)
        {
            // Failures are traced and not rethrown, so ProjectLanguage keeps whatever value it had
            // before.
            ex.Trace("Failed to load project language from Studio - default to VisualBasic", TraceEventType.Error);
        }
    }
}
