using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic activities that act on the element their target finds.
    /// </summary>
    public abstract class TargetAsyncActivity : Activity, ITargetActivity
    {
        public Target Target { get; set; }
    }
}
