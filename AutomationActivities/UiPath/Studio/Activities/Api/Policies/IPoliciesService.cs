using System.Collections.Generic;
using System.Threading.Tasks;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Policies
{
    /// <summary>
    /// The policy id is a string key. The value may be a default when the policy is not set.
    /// </summary>
    [FeatureRequirement("PoliciesServicev1")]
    public interface IPoliciesService
    {
        /// <summary>
        /// Asynchronously gets a policy value in a string representation, eg. List of custom command integration names for Unit Test projects.
        /// </summary>
        /// <param name="policyId">PolicyType, eg. UiPath.Studio.Policies.CustomCommandIntegrationsId, check all the policies used inside UiPath.Studio.Policies.Policies</param>
        /// <returns>A string corresponding to the policyId that has been given or default if the policy is missing or any modification are done by the Administrator.</returns>
        Task<string> GetPolicyValueAsync(string policyId);

        /// <summary>
        /// Asynchronously gets all policies ids used for this version
        /// </summary>
        /// <returns>List of policies IDs used for defined inside the application.</returns>
        Task<IEnumerable<string>> GetPoliciesIDsAsync();
    }
}
