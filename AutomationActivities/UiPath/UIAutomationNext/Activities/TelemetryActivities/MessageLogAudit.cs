/*
 * Writes an audit message through the workflow runtime unless the audit log level setting is None.
 * The audit parameters, plus marker fields, are merged into the robot's log fields for the
 * duration of the Log call. They are removed again in finally, even when logging throws.
 * Exceptions are traced and not rethrown to the caller.
 */
using System.Diagnostics;
using UiPath.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.TelemetryActivities;

internal static class MessageLogAudit
{
    private const string AuditFieldName = "auditMessage";
    private const string ActivityTypeFieldName = "activityType";

    public static void Log(IActivityContextWrapper context, string activityType, string message, Dictionary<string, object?>? auditParameters)
    {
        var level = context.GetSettingOrDefault(Property.AuditLogLevel);
        // its not enabled
        if (level == AuditLogLevel.None)
            return;

        IDictionary<string, object?>? addedLogFields = null;

        try
        {
            // The caller's dictionary is modified in place, gaining the audit marker and activity
            // type entries.
            auditParameters ??= new Dictionary<string, object?>();

            auditParameters[AuditFieldName] = true;
            auditParameters[ActivityTypeFieldName] = activityType ?? string.Empty;

            var workflowRuntime = context.GetExtension<IWorkflowRuntime>();
            addedLogFields = workflowRuntime?.RobotSettings?.LogFields;
            if (addedLogFields != null)
            {
                foreach (var (k, v) in auditParameters)
                {
                    // Entries with the same key in the log fields are overwritten.
                    addedLogFields[k] = v;
                }
            }

            // Information maps to an Information event; any other enabled level logs as Verbose.
            var type = TraceEventType.Verbose;
            if (level == AuditLogLevel.Information)
                type = TraceEventType.Information;

            // Nothing is logged when no workflow runtime is resolved.
            workflowRuntime?.Log(
                new LogMessage
                {
                    EventType = type,
                    IsUserLog = false,
                    Message = message,
                },
                context.WorkflowInstanceId);
        }
        catch (Exception ex)
        {
            ex.Trace(TraceEventType.Error);
        }
        finally
        {
            // Removes every audit key, including keys the log fields held before this call.
            // Nothing is removed if the failure happened before the log fields were fetched.
            if (addedLogFields != null && auditParameters != null)
            {
                foreach (var (k, _) in auditParameters)
                {
                    addedLogFields.Remove(k);
                }
            }
        }
    }
}
