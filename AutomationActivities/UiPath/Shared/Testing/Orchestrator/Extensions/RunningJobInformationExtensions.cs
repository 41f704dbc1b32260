/*
 * Reads facts about the running job: both Is checks match the lower-cased InitiatedBy text as
 * substrings, so a value naming both studio and orchestrator makes both true, and
 * GetProjectDirectory returns the job's project directory unchanged. Each method is marked not to
 * be inlined.
 */
#nullable disable
using UiPath.Robot.Activities.Api;
using System;
using System.Runtime.CompilerServices;

namespace UiPath.Shared.Testing.Orchestrator.Extensions
{
    internal static class RunningJobInformationExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsStartedFromStudio(this IRunningJobInformation runningJobInformation)
        {
            if (runningJobInformation.InitiatedBy.ToLowerInvariant().Contains("studio"))
            {
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsStartedFromOrchestrator(this IRunningJobInformation runningJobInformation)
        {
            if (runningJobInformation.InitiatedBy.ToLowerInvariant().Contains("orchestrator"))
            {
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetProjectDirectory(this IRunningJobInformation runningJobInformation)
        {
            return runningJobInformation.ProjectDirectory;
        }
    }
}
