using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Lets the blocked event of a trigger through.
    /// </summary>
    public class ReplayUserEvent : Activity
    {
    }
}
