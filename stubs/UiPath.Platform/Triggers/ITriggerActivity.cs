// Stand-in for the platform's contract of a trigger activity (outside code): an activity whose
// events start the actions of a trigger scope, handing them arguments of type TArgs.
namespace UiPath.Platform.Triggers
{
    public interface ITriggerActivity<TArgs> where TArgs : TriggerArgs
    {
    }
}
