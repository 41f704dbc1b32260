/*
 * Moves the mouse cursor onto a UI element, with optional verification. ExecuteAsync builds a
 * HoverData from the options: duration in milliseconds, input method from the interaction mode, an
 * offset that defaults to center and 0,0, and the cursor motion type. After reporting the start,
 * it gets a verification context and searches for the target. Only when a target is found does it
 * pass the data to the verify-execution service. That service calls back through the explicit
 * IVerifyExecutionActivity members, which perform the actual hover and search for verification
 * targets.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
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
    /// Move the mouse cursor on the UI element/object targeted by activity
    /// </summary>
    [RefreshProperties(RefreshProperties.Repaint)]
    [ActivityType(SelectionActivityType.NHover)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameHover))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionHover))]
    public class NHover : TargetWithInputMode, IVerifyExecutionActivity
    {
        /// <summary>
        /// Created in the constructor but resolved only on the first Value access during execution.
        /// </summary>
        private readonly Lazy<IVerifyExecutionService> _verifyExecutionService;

        public NHover() : this(null) { }
        internal NHover(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            _verifyExecutionService = CreateService<IVerifyExecutionService>(serviceResolver);
            // Hover starts with BestSuitable, unlike activities that keep the base class's
            // interaction mode.
            InteractionMode = NChildInteractionMode.BestSuitable;
        }

        /// <summary>
        /// The duration of the mouse hover, in seconds.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyDuration))]
        [LocalizedDescription(nameof(Resources.PropertyHoverTimeDescription))]
        [NextArgumentSetting(nameof(HoverTime))]
        [DefaultValue(null)]
        public InArgument<double> HoverTime { get; set; }

        /// <summary>
        /// The cursor path type to be used to move to the hover position.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyCursorMotionType))]
        [LocalizedDescription(nameof(Resources.PropertyCursorMotionTypeDescription))]
        [DefaultValue(null)]
        public InArgument<CursorMotionType> CursorMotionType { get; set; }

        /// <summary>
        /// Optional verification settings. Every use here guards against null, and their Target is
        /// reported as an object reference next to the main Target.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyVerifyExecution))]
        [LocalizedDescription(nameof(Resources.PropertyVerifyExecutionDescription))]
        [DefaultValue(null)]
        public VerifyExecutionOptions VerifyOptions { get; set; }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // Registers the verification options' own arguments with the workflow metadata. This
            // is skipped when no options are set.
            VerifyOptions?.CacheMetadata(metadata);
        }

        /// <summary>
        /// Collects the object references of both the main target and the verification target,
        /// whichever are present.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyList<string> GetObjectReferences() => HasObjectReferences.GetReferences(Target, VerifyOptions?.Target);

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            // This is null when Target is null, and that leads to the Center and 0,0 fallbacks
            // below.
            var offset = Target?.PointOffset;

            var hoverData = new HoverData()
            {
                Activity = this,
                Duration = HoverTime.GetAsMilliseconds(context),
                InputMethod = InteractionMode.ToInputMethod(runtimeContext),
                OffsetPosition = offset?.Position ?? NPosition.Center,
                OffsetX = offset?.X?.Get(context) ?? 0,
                OffsetY = offset?.Y?.Get(context) ?? 0,
                CursorMotionType = CursorMotionType.Get(context)
            };

            ActivityStart(runtimeContext, hoverData);

            // The verification context is taken before the search, so it is ready when the hover
            // runs through the verify service.
            var verifyExecutionRuntimeContext = _verifyExecutionService.Value.GetVerifyRuntimeContext(context, runtimeContext);

            // If the search was cancelled or found nothing, the hover and verification are skipped
            // and the result carries a NodeX that was never assigned.
            if (await SearchAndSetTargetAsync(runtimeContext, hoverData, cancellationToken))
            {
                await _verifyExecutionService.Value.ExecuteWithVerifyAsync(verifyExecutionRuntimeContext, runtimeContext, hoverData, cancellationToken);
            }

            return new ActivityResult(runtimeContext, hoverData.NodeX);
        }

        private async Task<bool> SearchAndSetTargetAsync(IRuntimeContext context, HoverData hoverData, CancellationToken cancellationToken)
        {
            var searchResult = await SearchAsync(context, cancellationToken);
            // Cancellation ends the search quietly with false rather than throwing.
            if (cancellationToken.IsCancellationRequested) return false;
            if (searchResult?.Target == null) return false;

            hoverData.NodeX = searchResult.Target.UiNode;
            // The input method may change here, which is why telemetry is recorded only afterwards
            // with the final value.
            hoverData.UpdateInputModeIfRequired(searchResult, context);

            SetTelemetryData(hoverData.InputMethod, context);
            return true;
        }

        /// <summary>
        /// Called back by the verify-execution service to perform the hover itself. It accepts only
        /// HoverData.
        /// </summary>
        async Task<ExecuteResult> IVerifyExecutionActivity.ExecuteAsync(IRuntimeContext context, IActivityData data, CancellationToken cancellationToken)
        {
            if (data is not HoverData hoverData)
            {
                throw new ArgumentException(nameof(data));
            }

            // The timeout is read from the runtime context at hover time rather than when
            // HoverData is first built.
            hoverData.Timeout = context.GetExecuteTimeout();
            await ActivityActionService.Value.HoverAsync(hoverData, cancellationToken);
            // Reports success whenever HoverAsync returns without throwing. Whether the hover had
            // an effect is left to the verification step.
            return ExecuteResult.Ok;
        }

        /// <summary>
        /// Exposes the base search with an explicit target so the verify service can look up its
        /// own verification element.
        /// </summary>
        Task<ISearchResult> IVerifyExecutionActivity.SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
        {
            return SearchAsync(runtimeContext, target, token);
        }
    }
}
