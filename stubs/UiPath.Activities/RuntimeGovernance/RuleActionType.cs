// Stand-in for the action that a governance rule of the robot's runtime governance takes when it
// is broken (outside code).
namespace UiPath.Activities.RuntimeGovernance
{
    public enum RuleActionType
    {
        Ignore,
        Visible,
        Warn,
        Block
    }
}
