// Stand-in for UiPath.Platform.Triggers.ITriggerScope of the automation platform: the marker of an
// activity that runs its children when its triggers fire.
namespace UiPath.Platform.Triggers
{
    public interface ITriggerScope
    {
    }
}
