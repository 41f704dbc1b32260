// Stand-in for the exception by which the robot's runtime governance stops an activity that breaks
// a blocking rule (outside code).
using System;

namespace UiPath.Activities.RuntimeGovernance
{
    public class RuntimeGovernanceException : Exception
    {
        public RuntimeGovernanceException(string message) : base(message)
        {
        }
    }
}
