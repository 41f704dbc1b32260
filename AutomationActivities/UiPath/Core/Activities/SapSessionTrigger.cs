using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on an event of a SAP session.
    /// </summary>
    public class SapSessionTrigger : Activity
    {
        public InArgument<string[]> Attributes { get; set; }
    }
}
