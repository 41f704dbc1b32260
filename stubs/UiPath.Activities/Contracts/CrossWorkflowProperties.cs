// Stand-in for the robot's properties shared between the workflows of a job (outside code).
using System.Activities;
using System.Collections.Generic;

namespace UiPath.Activities.Contracts
{
    public class CrossWorkflowProperties
    {
        private readonly IDictionary<string, object> _properties = new Dictionary<string, object>();

        public object Get(ActivityContext context, string name) => _properties.TryGetValue(name, out var value) ? value : null;
    }
}
