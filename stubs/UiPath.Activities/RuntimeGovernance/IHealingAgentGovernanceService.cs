// Stand-in for the robot's healing agent governance service (outside code): the members the activities call.
using System.Threading.Tasks;

namespace UiPath.Activities.RuntimeGovernance
{
    public interface IHealingAgentGovernanceService
    {
        Task<IRule> GetRuleAsync(string ruleId);

        Task<T> GetSettingAsync<T>(string key);

        Task<bool> IsRecommendationAllowedAsync();

        Task<bool> IsSelfHealAllowedAsync();
    }
}
