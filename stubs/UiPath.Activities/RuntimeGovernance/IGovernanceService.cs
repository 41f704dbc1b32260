// Stand-in for the robot's runtime governance service (outside code): the members the activities call.
using System.Threading.Tasks;

namespace UiPath.Activities.RuntimeGovernance
{
    public interface IGovernanceService
    {
        Task<IRule> GetRule(string ruleId);

        void Faulted(IRule rule, string ruleId, string activityName, string message, string recommendation);
    }
}
