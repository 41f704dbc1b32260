// Stand-in for the robot's settings (outside code).
using System;
using System.Collections.Generic;

namespace UiPath.Activities.Contracts
{
    public class RobotSettings
    {
        public Guid RobotId { get; set; }

        public IReadOnlyCollection<string> ReferencedAssemblies { get; set; }

        public IDictionary<string, object> LogFields { get; set; }
    }
}
