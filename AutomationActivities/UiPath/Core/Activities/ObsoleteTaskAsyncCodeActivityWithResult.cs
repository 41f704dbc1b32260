using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic asynchronous activities kept for old workflows that gave back a result.
    /// </summary>
    public abstract class ObsoleteTaskAsyncCodeActivityWithResult<T> : Activity<T>
    {
    }
}
