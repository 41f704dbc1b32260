// Stand-in for the platform's registration of trigger activities with the design host (outside
// code): the triggers become the exclusive activities of the host's Trigger Scope, which the host
// then offers inside that scope only. Without the scope's assembly loaded, nothing is registered.
using System;
using System.Collections.Generic;
using UiPath.Studio.Activities.Api;

namespace UiPath.Platform.Triggers
{
    public static class TriggerContracts
    {
        /// <summary>
        /// The Trigger Scope activity of the design host's system activities.
        /// </summary>
        public const string TriggerScopeTypeName = "UiPath.Core.Activities.TriggerScope, UiPath.System.Activities";

        public static void RegisterTriggerTypes(IWorkflowDesignApi api, IReadOnlyCollection<Type> triggerTypes)
        {
            var service = api?.ExclusiveScopedActivitiesService;
            if (service == null || triggerTypes == null || triggerTypes.Count == 0)
            {
                return;
            }

            var scope = Type.GetType(TriggerScopeTypeName, throwOnError: false);
            if (scope != null)
            {
                service.AddExclusiveScopedActivities(scope, triggerTypes);
            }
        }
    }
}
