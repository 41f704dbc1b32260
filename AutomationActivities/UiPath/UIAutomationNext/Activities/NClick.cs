using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Click the UI element/object targeted by the activity.
    /// </summary>
    [RefreshProperties(RefreshProperties.Repaint)]
    [ActivityType(SelectionActivityType.Click)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameClick))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionClick))]
    public class NClick : TargetWithInputMode, IVerifyExecutionActivity
    {
        /// <summary>
        /// Lazy, so the verification service is resolved only on the first Value access, which
        /// happens in ExecuteAsync.
        /// </summary>
        private readonly Lazy<IVerifyExecutionService> _verifyExecutionService;

        public NClick() : this(null) { }

        internal NClick(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            _verifyExecutionService = CreateService<IVerifyExecutionService>(serviceResolver);
        }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyClickType))]
        [LocalizedDescription(nameof(Resources.PropertyClickTypeDescription))]
        [DefaultValue(null)]
        public InArgument<NClickType> ClickType { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyMouseButton))]
        [LocalizedDescription(nameof(Resources.PropertyMouseButtonDescription))]
        [DefaultValue(null)]
        public InArgument<NMouseButton> MouseButton { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyKeyModifiers))]
        [LocalizedDescription(nameof(Resources.PropertyKeyModifiersDescription))]
        [DefaultValue(null)]
        public InArgument<NKeyModifiers> KeyModifiers { get; set; }

        /// <summary>
        /// The cursor path type to be used to move to the click position.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyCursorMotionType))]
        [LocalizedDescription(nameof(Resources.PropertyCursorMotionTypeDescription))]
        [DefaultValue(null)]
        public InArgument<CursorMotionType> CursorMotionType { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyAlterIfDisabled))]
        [LocalizedDescription(nameof(Resources.PropertyAlterIfDisabledDescription))]
        [DefaultValue(null)]
        public InArgument<bool> AlterIfDisabled { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyVerifyExecution))]
        [LocalizedDescription(nameof(Resources.PropertyVerifyExecutionDescription))]
        [DefaultValue(null)]
        public VerifyExecutionOptions VerifyOptions { get; set; }

        /// <summary>
        /// The verify options are optional. Their arguments are registered after the base metadata,
        /// and only when VerifyOptions is set.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            VerifyOptions?.CacheMetadata(metadata);
        }

        /// <summary>
        /// Both the main target and the verification target are reported as object references.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyList<string> GetObjectReferences() => HasObjectReferences.GetReferences(Target, VerifyOptions?.Target);

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            // Built first because InputMethod in the click data is derived from this runtime
            // context.
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            // With no target or no point offset, the click goes to the element centre.
            var offset = Target?.PointOffset;

            // All arguments are read once, before the search. OffsetX and OffsetY fall back to 0
            // when the offset or either of its arguments is unset.
            var clickData = new ClickData
            {
                Activity = this,
                InputMethod = InteractionMode.ToInputMethod(runtimeContext),
                ClickType = ClickType.Get(context),
                MouseButton = MouseButton.Get(context),
                KeyModifiers = KeyModifiers.Get(context),
                CursorMotionType = CursorMotionType.Get(context),
                AlterIfDisabled = AlterIfDisabled.Get(context),
                OffsetPosition = offset?.Position ?? NPosition.Center,
                OffsetX = offset?.X?.Get(context) ?? 0,
                OffsetY = offset?.Y?.Get(context) ?? 0
            };

            // The start is reported with the click data before the target search runs.
            ActivityStart(runtimeContext, clickData);

            var verifyExecutionRuntimeContext = _verifyExecutionService.Value.GetVerifyRuntimeContext(context, runtimeContext);

            var searchResult = await SearchAsync(runtimeContext, cancellationToken);
            // When the search is cancelled or finds no target, no click is made. NodeX then stays
            // unset in the returned result.
            if (!cancellationToken.IsCancellationRequested && searchResult?.Target != null)
            {
                clickData.NodeX = searchResult.Target.UiNode;
                // The search result may change the input method, so telemetry is recorded after
                // this update and reports the method actually used.
                clickData.UpdateInputModeIfRequired(searchResult, runtimeContext);
                SetTelemetryData(clickData.InputMethod, runtimeContext);
                // The click is not made here. The verification service runs it through the
                // explicit interface methods below.
                await _verifyExecutionService.Value.ExecuteWithVerifyAsync(verifyExecutionRuntimeContext, runtimeContext, clickData, cancellationToken);
            }

            return new ActivityResult(runtimeContext, clickData.NodeX);
        }

        /// <summary>
        /// Called by the verification service with the ClickData built in ExecuteAsync.
        /// </summary>
        async Task<ExecuteResult> IVerifyExecutionActivity.ExecuteAsync(IRuntimeContext context, IActivityData data, CancellationToken cancellationToken)
        {
            // Only ClickData is accepted. Any other data type throws, with the parameter name as
            // the message.
            if (data is not ClickData clickData)
            {
                throw new ArgumentException(nameof(data));
            }

            // The timeout is taken from the runtime context at click time, not when the click data
            // is built.
            clickData.Timeout = context.GetExecuteTimeout();
            await ActivityActionService.Value.ClickAsync(clickData, cancellationToken);
            // Ok is returned whenever ClickAsync completes, so click failures surface only as
            // exceptions.
            return ExecuteResult.Ok;
        }

        /// <summary>
        /// Lets the verification service search any target, such as the verification target, with
        /// this activity's search logic.
        /// </summary>
        Task<ISearchResult> IVerifyExecutionActivity.SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
        {
            return SearchAsync(runtimeContext, target, token);
        }
    }
}
