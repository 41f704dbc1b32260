using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back the event that fired a trigger.
    /// </summary>
    public class GetEventInfo<T> : Activity<T>
    {
    }
}
