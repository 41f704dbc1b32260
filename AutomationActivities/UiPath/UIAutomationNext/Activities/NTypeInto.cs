using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Activities;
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
    /// Type text into the UI element/object targeted by the activity.
    /// </summary>
    [RefreshProperties(RefreshProperties.Repaint)]
    [ActivityType(SelectionActivityType.TypeInto)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameTypeInto))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionTypeInto))]
    public class NTypeInto : TargetWithInputMode, IAutoVerifyExecutionActivity, IExternalToolsActivity
    {
        /// <summary>
        /// Lazy, so the verify service is resolved on first use in ExecuteAsync.
        /// </summary>
        private readonly Lazy<IVerifyExecutionService> _verifyExecutionService;

        public NTypeInto() : this(null) { }

        internal NTypeInto(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            _verifyExecutionService = CreateService<IVerifyExecutionService>(serviceResolver);
        }

        /// <summary>
        /// Marks Text as required, so workflow validation reports it when it is unset.
        /// </summary>
        [RequiredArgument]
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyText))]
        [LocalizedDescription(nameof(Resources.PropertyTextDescription))]
        [DefaultValue(null)]
        public InArgument<string> Text { get; set; }

        /// <summary>
        /// The field is a password field, as the recorder marks it: the text it types is kept out
        /// of the data collected at runtime.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool IsPassword { get; set; }

        /// <summary>
        /// Whether the field is emptied before the text is typed; unset takes the project setting.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [DefaultValue(null)]
        public InArgument<NEmptyFieldMode> EmptyFieldMode { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyClickBefore))]
        [LocalizedDescription(nameof(Resources.PropertyClickBeforeDescription))]
        [DefaultValue(null)]
        public InArgument<NClickMode> ClickBeforeMode { get; set; }

        /// <summary>
        /// The delay between two keystrokes, in seconds; unset takes the project setting.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayBetweenKeys))]
        [LocalizedDescription(nameof(Resources.PropertyDelayBetweenKeysDescription))]
        [DefaultValue(null)]
        public InArgument<double> DelayBetweenKeys { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyActivateBefore))]
        [LocalizedDescription(nameof(Resources.PropertyActivateBeforeClickDescription))]
        [DefaultValue(null)]
        public InArgument<bool> ActivateBefore { get; set; }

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
        /// Set while the recorder inserts the activity, so that no external tool reads its text.
        /// </summary>
        [Browsable(false)]
        public bool DisableExternalTools { get; set; }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // With no VerifyOptions, no verification arguments are registered.
            VerifyOptions?.CacheMetadata(metadata);
        }

        /// <summary>
        /// References come from both the main target and the verification target; with no
        /// VerifyOptions the second one is null.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyList<string> GetObjectReferences() => HasObjectReferences.GetReferences(Target, VerifyOptions?.Target);

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            // With no Target or no point offset, the data below falls back to Center with zero X
            // and Y.
            var offset = Target?.PointOffset;

            // EmptyFieldMode, ClickBeforeMode and DelayBetweenKeys fall back to the project
            // setting only when left empty. ActivateBefore and AlterIfDisabled have no fallback.
            // The key delay is converted from seconds to milliseconds, so 0.3 becomes 300.
            var typeIntoData = new TypeIntoData
            {
                Activity = this,
                InputMethod = InteractionMode.ToInputMethod(runtimeContext),
                Text = Text.Get(context),
                EmptyFieldMode = EmptyFieldMode.IsEmpty() ? context.GetSettingOrDefault(PropertySettings.Property.EmptyFieldMode) : EmptyFieldMode.Get(context),
                ClickBeforeMode = ClickBeforeMode.IsEmpty() ? context.GetSettingOrDefault(PropertySettings.Property.ClickBeforeMode) : ClickBeforeMode.Get(context),
                DelayBetweenKeys = (DelayBetweenKeys.IsEmpty() ? context.GetSettingOrDefault(PropertySettings.Property.DelayBetweenKeys) : DelayBetweenKeys.Get(context)).SecondsToMilliseconds(),
                ActivateBefore = ActivateBefore.Get(context),
                AlterIfDisabled = AlterIfDisabled.Get(context),
                IsPassword = IsPassword,
                DelayAfter = runtimeContext.DelayAfter,
                OffsetPosition = offset?.Position ?? NPosition.Center,
                OffsetX = offset?.X?.Get(context) ?? 0,
                OffsetY = offset?.Y?.Get(context) ?? 0
            };

            // ActivityStart runs before the search, so NodeX is still unset at this point.
            ActivityStart(runtimeContext, typeIntoData);

            // The verification context is built before the search, from the same runtime context.
            var verifyExecutionRuntimeContext = _verifyExecutionService.Value.GetVerifyRuntimeContext(context, runtimeContext);

            var searchResult = await SearchAsync(runtimeContext, cancellationToken);
            // A cancellation seen after the search skips typing without throwing; the result then
            // carries a null node.
            if (!cancellationToken.IsCancellationRequested && searchResult?.Target != null)
            {
                typeIntoData.NodeX = searchResult.Target.UiNode;
                // The input mode may change based on the search result, so telemetry is recorded
                // after this step to report the method actually used.
                typeIntoData.UpdateInputModeIfRequired(searchResult, runtimeContext);
                SetTelemetryData(typeIntoData.InputMethod, runtimeContext);
                // Typing is carried out through the verify service, not directly from this method.
                await _verifyExecutionService.Value.ExecuteWithVerifyAsync(verifyExecutionRuntimeContext, runtimeContext, typeIntoData, cancellationToken);
            }

            return new ActivityResult(runtimeContext, typeIntoData.NodeX);
        }

        /// <summary>
        /// The verification path calls this. It accepts only the TypeIntoData built in
        /// ExecuteAsync, and any other data type throws.
        /// </summary>
        async Task<ExecuteResult> IVerifyExecutionActivity.ExecuteAsync(IRuntimeContext context, IActivityData data, CancellationToken cancellationToken)
        {
            if (data is not TypeIntoData typeIntoData)
            {
                throw new ArgumentException(nameof(data));
            }

            // The timeout is set at the moment of typing rather than when the data is built.
            typeIntoData.Timeout = context.GetExecuteTimeout();
            await ActivityActionService.Value.TypeIntoAsync(typeIntoData, cancellationToken);
            return ExecuteResult.Ok;
        }

        /// <summary>
        /// Exposes the base search with an explicit target, so the verification path can search for
        /// a target other than Target.
        /// </summary>
        Task<ISearchResult> IVerifyExecutionActivity.SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
        {
            return SearchAsync(runtimeContext, target, token);
        }
    }
}
