// Stand-in for the platform's contract of an activity package's runtime initializer (outside
// code): the robot finds the package's implementation and calls it once, before the package runs.
namespace UiPath.Platform
{
    public interface IActivityPackageRuntimeInitializer
    {
        void Initialize();
    }
}
