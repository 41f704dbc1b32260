// Stand-in for the service resolver that the platform hands to coded workflows (outside code).
namespace UiPath.Platform
{
    public interface IServiceResolver
    {
        T Resolve<T>() where T : class;
    }
}
