// Stand-in for the platform's modes of scheduling a trigger's actions (outside code).
namespace UiPath.Platform.Triggers
{
    public enum TriggerActionSchedulingMode
    {
        Sequential,
        Concurrent,
    }
}
