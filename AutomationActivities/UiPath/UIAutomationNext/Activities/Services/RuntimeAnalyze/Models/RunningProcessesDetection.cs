/*
 * Detection carrying a dictionary from string keys to string collections, stored by reference
 * exactly as passed to the constructor.
 */
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class RunningProcessesDetection : DetectionBase
{
    public IDictionary<string, ICollection<string>> RunningProcesses;

    public RunningProcessesDetection(IDictionary<string, ICollection<string>> runningProcesses)
    {
        RunningProcesses = runningProcesses;
    }
}
