// Stand-in for the robot's running job information (UiPath.Robot.Activities.Api), which the robot
// hands to the activities through its executor runtime: the members that the activities read.
using System;
using System.Collections.Generic;

namespace UiPath.Robot.Activities.Api
{
    public interface IRunningJobInformation
    {
        Guid JobId { get; }
        long? FolderId { get; }
        string ProcessName { get; }
        string InitiatedBy { get; }
        string ProjectDirectory { get; }
        string WorkflowFilePath { get; }
        ProjectTargetFramework TargetFramework { get; }
        IDictionary<string, string> InternalArgumentsDictionary { get; }
    }
}
