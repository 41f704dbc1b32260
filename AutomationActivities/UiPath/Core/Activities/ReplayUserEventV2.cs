using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Lets the blocked event of the trigger scope through.
    /// </summary>
    public class ReplayUserEventV2 : Activity
    {
        public InArgument<EventInfo> EventInfo { get; set; }
    }
}
