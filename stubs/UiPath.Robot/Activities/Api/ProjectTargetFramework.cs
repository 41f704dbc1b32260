// Stand-in for the robot's project target framework (UiPath.Robot.Activities.Api).
namespace UiPath.Robot.Activities.Api
{
    public enum ProjectTargetFramework
    {
        Legacy,
        Windows,
        Portable,
    }
}
