/*
 * Mutable record that describes one semantic operation. The constructor stamps the assembly
 * version, the "UIA" consumer and a fresh GUID session ID. Because it is a record, "with" yields a
 * shallow copy, which OperationScope uses to save and restore it.
 */
using System;
using System.Reflection;
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal record OperationContext
{
    public OperationContext()
    {
        // Version has only a getter, so this value is fixed for the object's lifetime.
        Version = typeof(OperationContext).Assembly.GetVersionAsString();
        Consumer = "UIA";
        SessionId = Guid.NewGuid().ToString();
    }

    public string Version { get; }
    public string OperationId { get; set; }
    public SemanticFeature Feature { get; set; }
    public string Consumer { get; set; }
    public string SessionId { get; set; }
    public string DestinationId { get; set; }
    public string JobId { get; set; }
    public string UserName { get; set; }
    public string UserId { get; init; }
    public string BuildVersion { get; set; }
    public string FolderId { get; set; }
    public string TargetFramework { get; set; }
    public string InitiatedBy { get; set; }
    public string ProcessName { get; set; }

    /// <summary>
    /// Copies every settable property from other. Version and the init-only UserId are left
    /// untouched, so an earlier state can be restored in place without replacing the shared object.
    /// </summary>
    public void CopyFrom(OperationContext other)
    {
        OperationId = other.OperationId;
        Feature = other.Feature;
        Consumer = other.Consumer;
        SessionId = other.SessionId;
        DestinationId = other.DestinationId;
        JobId = other.JobId;
        UserName = other.UserName;
        BuildVersion = other.BuildVersion;
        FolderId = other.FolderId;
        TargetFramework = other.TargetFramework;
        InitiatedBy = other.InitiatedBy;
        ProcessName = other.ProcessName;
    }
}
