using System.Activities.Presentation.Model;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Finds the target of an activity of the designer in its application: the application of the
    /// card the activity is attached to (else the closest one, else the one its target names) and a
    /// copy of its target with the selectors resolved from the variables in scope.
    /// </summary>
    internal class DesignTimeTargetFindService : IDesignTimeTargetFindService
    {
        private readonly IArgumentStringViewService _argumentStringViewService;
        private readonly ITargetFindService _targetFindService;
        private readonly IUIAutomationScopeProviderService _scopeProviderService;

        public DesignTimeTargetFindService(IArgumentStringViewService argumentStringViewService, ITargetFindService targetFindService,
            IUIAutomationScopeProviderService scopeProviderService, IWindowService windowService, ISelectorService selectorService,
            IActivityFactoryService activityFactoryService)
        {
            _argumentStringViewService = argumentStringViewService;
            _targetFindService = targetFindService;
            _scopeProviderService = scopeProviderService;
        }

        public async Task<ISearchTargetResult> FindAsync(ModelItem targetBaseActivity, bool selectorOnly = true, CancellationToken token = default)
        {
            var result = await FindWithFullResponseAsync(targetBaseActivity, selectorOnly, token);
            // Only the target part of the full result is kept; a null result gives null.
            return result?.Target;
        }

        public Task<ISearchResult> FindWithFullResponseAsync(ModelItem targetBaseActivity, bool selectorOnly = true, CancellationToken token = default)
        {
            var request = GetTargetFindRequest(targetBaseActivity, selectorOnly);
            // Without an application, or without any request, no search is made and the answer is
            // a null result.
            return request?.Application == null
                ? Task.FromResult<ISearchResult>(null)
                : _targetFindService.FindAsync(request, token);
        }

        public Task<IApplicationDescriptorElement> FindApplicationAsync(IDriverDescriptorProvider provider, IObjectRepositoryScreenData screenData, CancellationToken token)
        {
            // No screen data or target app gives null without asking the provider.
            var targetApp = screenData?.TargetApp?.ToDesignTargetApp();
            return targetApp == null
                ? Task.FromResult<IApplicationDescriptorElement>(null)
                : provider.GetApplicationDescriptorAsync(targetApp, true, token);
        }

        /// <summary>
        /// Null when the item is no target activity or has no target; a selector-only request
        /// searches the target and its anchors by their selectors alone.
        /// </summary>
        public FindInApplicationRequest GetTargetFindRequest(ModelItem targetBaseActivity, bool selectorOnly)
        {
            if (targetBaseActivity?.GetCurrentValue() is not ITargetBase activity || activity.Target == null)
            {
                return null;
            }

            // The deep copy keeps selector resolution and step changes off the activity's own
            // target; the cast throws if the copy is not a TargetAnchorable.
            var target = (TargetAnchorable)activity.Target.DeepCopy();
            // Selectors are resolved from the variables in scope of the activity.
            target.ResolveSelectors(_argumentStringViewService, new DesignVariablesProvider(targetBaseActivity));
            if (selectorOnly)
            {
                // Anchors get the same selector-only steps as the target, so no other search
                // method is tried for any of them.
                foreach (var t in target.GetTargetAndAnchors())
                {
                    t.SearchSteps = TargetSearchSteps.Selector;
                }
            }

            return new FindInApplicationRequest
            {
                Application = GetTargetApp(targetBaseActivity),
                Target = target
            };
        }

        public ITargetApp GetTargetApp(ModelItem targetBaseActivity)
        {
            var variablesProvider = new DesignVariablesProvider(targetBaseActivity);
            // An attached card wins over the closest one; a card without a target app falls
            // through to the activity's own target.
            var card = (_scopeProviderService.GetAttachedScope(targetBaseActivity) ?? _scopeProviderService.GetClosestScope(targetBaseActivity))?.ApplicationCard;
            if (card?.TargetApp != null)
            {
                return card.TargetApp.ToDesignTargetApp(card, variablesProvider);
            }

            // Null when the item is no target activity or has no target.
            return (targetBaseActivity?.GetCurrentValue() as ITargetBase)?.Target?.GetLooseTargetApp(variablesProvider);
        }
    }
}
