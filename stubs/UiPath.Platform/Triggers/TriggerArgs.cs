// Stand-in for the platform's base of the arguments that a trigger hands to its actions (outside code).
namespace UiPath.Platform.Triggers
{
    public class TriggerArgs
    {
    }
}
