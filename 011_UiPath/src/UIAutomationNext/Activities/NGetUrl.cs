using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Reads the address of the page the targeted element is in.
    /// </summary>
    [LocalizedActivityCategory]
    public class NGetUrl : TargetBase
    {
        private readonly Lazy<IDriverAsyncService> _driverAsyncService;

        public NGetUrl() : this(null) { }

        internal NGetUrl(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _driverAsyncService = CreateService<IDriverAsyncService>(serviceResolver);
        }

        /// <summary>
        /// The address of the page.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyUrl))]
        public OutArgument<string> Url { get; set; }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            var node = await SearchNodeAsync(runtimeContext, cancellationToken);
            var url = await _driverAsyncService.Value.GetAttributeAsync<string>(node, UiNodeAttribute.Url);
            return new ActivityResult<string>(runtimeContext, node, url);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            if (result is ActivityResult<string> urlResult)
            {
                Url?.Set(context, urlResult.Value);
            }
        }
    }
}
