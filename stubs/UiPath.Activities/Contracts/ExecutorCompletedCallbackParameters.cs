// Stand-in for what the robot hands to the callbacks it runs when a job's execution ends (outside code).
using System.Threading;

namespace UiPath.Activities.Contracts
{
    public class ExecutorCompletedCallbackParameters
    {
        public CancellationToken CancellationToken { get; set; }

        public string ProfilerResultsPath { get; set; }
    }
}
