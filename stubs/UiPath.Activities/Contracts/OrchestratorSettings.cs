// Stand-in for the robot's Orchestrator connection settings (outside code).
using System.Collections.Generic;

namespace UiPath.Activities.Contracts
{
    public class OrchestratorSettings
    {
        private readonly IDictionary<string, string> _headers = new Dictionary<string, string>();

        public string ConfigurationUrl { get; set; }

        public IDictionary<string, string> GetHeaders() => _headers;
    }
}
