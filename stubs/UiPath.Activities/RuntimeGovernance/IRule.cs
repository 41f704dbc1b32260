// Stand-in for a governance rule of the robot's runtime governance (outside code).
using System.Collections.Generic;

namespace UiPath.Activities.RuntimeGovernance
{
    public interface IRule
    {
        bool IsEnabled { get; }

        RuleActionType DefaultAction { get; }

        IReadOnlyDictionary<string, IRuleParameter> Parameters { get; }
    }
}
