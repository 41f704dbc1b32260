/*
 * Provides helpers over collected runtime data: one wraps the data and serializes it to JSON with
 * the analysis serializer settings, and the other extracts a workflow path and activity reference
 * for it.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class ActivityRuntimeCollectedDataExtensions
{
    public static string ToCloudFormat(this ActivityRuntimeCollectedData data)
    {
        var wrapped = new WrappedActivityRuntimeCollectedData
        {
            Content = data
        };

        return wrapped.ToJson(settings: AnalysisJsonSerializerSettings.Settings);
    }

    /// <summary>
    /// Returns (null, null) unless an activity reference id is present. The workflow file path wins
    /// over the file name, and the file name gets ".xaml" appended unless it already ends with
    /// "xaml". With neither value, the workflow part is an empty string.
    /// </summary>
    public static (string? WorkflowPath, string? ActivityRefId) GetWorkflowNameAndActivityRef(
        this ActivityRuntimeCollectedData? content)
    {
        if (string.IsNullOrWhiteSpace(content?.RuntimeInfo?.ActivityRefId))
        {
            return (null, null);
        }

        string? workflowName = string.Empty;

        if (!string.IsNullOrWhiteSpace(content?.RuntimeInfo?.WorkflowFilePath))
        {
            workflowName = content?.RuntimeInfo!.WorkflowFilePath;
        }
        else if (!string.IsNullOrWhiteSpace(content?.RuntimeInfo?.WorkflowFileName))
        {
            workflowName = content?.RuntimeInfo!.WorkflowFileName.EndsWith("xaml") == true ? content?.RuntimeInfo!.WorkflowFileName : content?.RuntimeInfo!.WorkflowFileName + ".xaml";
        }
        
        // Trims backslashes, then forward slashes, from both ends. For example, file name "/Main"
        // becomes "/Main.xaml" and then "Main.xaml".
        workflowName = workflowName!.Trim('\\').Trim('/');

        return (workflowName, content.RuntimeInfo.ActivityRefId);
    }
}
