/*
 * Obtains a boolean check result for a target element and publishes it through the Result output.
 * ExecuteAsync builds a CheckElementActivityData holding the execute timeout and reports the
 * start. It then searches for the node, asks the activity action service for the result and wraps
 * that boolean in an ActivityResult<bool>. OnEndExecute later unpacks that result into Result, so
 * both methods depend on the same result type.
 */
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using Activity = System.Activities.Activity;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Checks the state of the target element. Double-click to open the configuration menu.
    /// </summary>
    [ActivityType(SelectionActivityType.NCheckElement)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameCheckElement))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionCheckElement))]
    public class NCheckElement : TargetBase
    {
        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="NCheckElement"/> instance.
        /// </summary>
        public NCheckElement()
            : this(null)
        {
        }

        internal NCheckElement(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Gets or sets the result of the check.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyCheckElementResult))]
        [LocalizedDescription(nameof(Resources.PropertyCheckElementResultDescription))]
        public OutArgument<bool> Result { get; set; }

        #endregion Public properties

        #region Non-browsable properties

        /// <summary>
        /// Overridden only to hide the inherited delay from the property grid.
        /// </summary>
        [Browsable(false)]
        public override InArgument<double> DelayBefore { get; set; }

        /// <summary>
        /// Hidden the same way as DelayBefore.
        /// </summary>
        [Browsable(false)]
        public override InArgument<double> DelayAfter { get; set; }

        #endregion Non-browsable properties

        #region Overrides

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken token)
        {
            var runtimeContext = PrepareRuntimeContext(context, token);

            // The timeout is fixed before the search, while NodeX is filled in only after
            // SearchNodeAsync returns.
            var data = new CheckElementActivityData
            {
                Activity = this,
                Timeout = runtimeContext.GetExecuteTimeout()
            };

            ActivityStart(runtimeContext, data);
            // NodeX may be null when no node is found; it is passed on as it is to the action
            // service.
            data.NodeX = await SearchNodeAsync(runtimeContext, token);
            var result = await ActivityActionService.Value.CheckElementAsync(data, token);

            // The boolean travels inside ActivityResult<bool> so that OnEndExecute can recover it
            // by a type test.
            return new ActivityResult<bool>(runtimeContext, data.NodeX, result);
        }

        /// <summary>
        /// Receives the result produced by ExecuteAsync; the base handling runs first, then the
        /// output argument is set.
        /// </summary>
        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            // When the result is not an ActivityResult<bool>, Result is left unassigned.
            if (result is ActivityResult<bool> asBoolResult)
            {
                context.Set(Result, asBoolResult.Value);
            }
        }

        #endregion Overrides
    }
}
