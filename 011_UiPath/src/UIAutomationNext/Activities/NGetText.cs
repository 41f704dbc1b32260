using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Reads the text of the targeted element, by the text method its target was indicated with.
    /// </summary>
    [ActivityType(SelectionActivityType.GetText)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameGetText))]
    public class NGetText : TargetBase
    {
        public NGetText() : this(null) { }

        internal NGetText(IServiceResolver serviceResolver) : base(serviceResolver) { }

        /// <summary>
        /// The text of the element.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyText))]
        public OutArgument<string> Text { get; set; }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            var getTextData = new GetTextData
            {
                Activity = this,
                Method = Target?.TextMethod ?? default
            };
            ActivityStart(runtimeContext, getTextData);

            getTextData.NodeX = await SearchNodeAsync(runtimeContext, cancellationToken);
            var result = await ActivityActionService.Value.GetTextAsync(getTextData, cancellationToken);
            return new ActivityResult<string>(runtimeContext, getTextData.NodeX, result?.Text);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            if (result is ActivityResult<string> textResult)
            {
                Text?.Set(context, textResult.Value);
            }
        }
    }
}
