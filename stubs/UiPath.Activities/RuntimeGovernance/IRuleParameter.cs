// Stand-in for a parameter of a governance rule of the robot's runtime governance (outside code).
namespace UiPath.Activities.RuntimeGovernance
{
    public interface IRuleParameter
    {
        bool UseDefault { get; }

        string Value { get; }
    }
}
