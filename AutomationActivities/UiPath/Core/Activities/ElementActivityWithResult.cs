using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic element activities that give back a result.
    /// </summary>
    public abstract class ElementActivityWithResult<T> : Activity<T>, ITargetActivity
    {
        public Target Target { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
