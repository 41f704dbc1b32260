using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The robot is not connected to Orchestrator, so nothing can be stored there or read from it.
    /// </summary>
    [Serializable]
    public class OrchestratorNotConnectedException : UiAutomationException
    {
        public OrchestratorNotConnectedException()
            : base(Properties.UiPath_UIAutomationNext.OrchestratorNotConnected)
        {
        }
    }
}
