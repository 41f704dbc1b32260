using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic event triggers of a monitoring scope.
    /// </summary>
    public abstract class TriggerActivity : Activity
    {
    }
}
