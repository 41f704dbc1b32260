using System.Activities;
using System.Activities.Hosting;
using System.Collections.Generic;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// Workflow extension that resumes, from any thread, the bookmark of an activity whose
    /// asynchronous work has ended, handing it the finished task.
    /// </summary>
    internal class ContinuableAsyncResumer : IWorkflowInstanceExtension
    {
        private WorkflowInstanceProxy _instance;

        public IEnumerable<object> GetAdditionalExtensions() => null;

        public void SetInstance(WorkflowInstanceProxy instance) => _instance = instance;

        public void Resume(Bookmark bookmark, object value) =>
            _instance.BeginResumeBookmark(bookmark, value, result => _instance.EndResumeBookmark(result), null);
    }
}
