// Stand-in for the robot's collector of profiling data (UiPath.Robot.Activities.Api).
namespace UiPath.Robot.Activities.Api
{
    public interface IProfilingCollector
    {
        bool IsProfilingEnabled { get; }

        bool ProfilingLimitReached { get; }

        void LogProfilingData(string activityInstanceId, string data);
    }
}
