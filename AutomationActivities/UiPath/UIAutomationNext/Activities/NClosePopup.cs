/*
 * Closes popups in an application, either from the popup details carried by a
 * PopupDetectedException passed in, or by polling a fault analyzer until a popup is detected or
 * the appear timeout runs out. Each detected popup goes to a popup handler service together with
 * the preferred button order. The results are collected in a list, and the last entry decides the
 * outcome. That outcome drives the telemetry, the warning logs and the PopupHandled output written
 * in OnEndExecute. With EnableAI on, a semantic consumption operation is started before handling
 * and consumed only after a successful close. A Failed outcome rethrows the input exception, or
 * throws PopupCouldNotBeClosedException when no exception was given.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Properties;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    [RefreshProperties(RefreshProperties.All)]
    [ActivityType(SelectionActivityType.ClosePopup)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameClosePopup))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionClosePopup))]
    public class NClosePopup : TargetBase, IActivityValidationAppCard
    {
        /// <summary>
        /// Services built from the resolver in the internal constructor; Value is read only where
        /// the service is used, so the consumption and context services are touched only when
        /// EnableAI is set.
        /// </summary>
        private readonly Lazy<IActivityFaultAnalyzer> _activityFaultAnalyzer = null;
        private readonly Lazy<IRuntimePopupHandlerService> _runtimePopupHandlerService = null;
        private readonly Lazy<ISemanticActivityConsumptionService> _consumptionService = null;
        private readonly Lazy<IOperationContextService> _contextService = null;

        /// <summary>
        /// Parameterless path used for normal construction; it delegates to the internal
        /// constructor with a null resolver.
        /// </summary>
        public NClosePopup() : this(null)
        { }

        /// <summary>
        /// Hidden from the property grid; the value is still stored in and read from the base
        /// class.
        /// </summary>
        [Browsable(false)]
        public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior
        {
            get => base.HealingAgentBehavior;
            set => base.HealingAgentBehavior = value;
        }

        internal NClosePopup(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _activityFaultAnalyzer = CreateService<IActivityFaultAnalyzer>(serviceResolver);
            _runtimePopupHandlerService = CreateService<IRuntimePopupHandlerService>(serviceResolver);
            _consumptionService = CreateService<ISemanticActivityConsumptionService>(serviceResolver);
            _contextService = CreateService<IOperationContextService>(serviceResolver);
        }

        /// <summary>
        /// Returns null, meaning no validation message, when any kind of application card was found
        /// or when PopupException is bound to an expression. Otherwise it returns the resource
        /// message formatted with the Application Card activity name and the Input category name.
        /// </summary>
        string IActivityValidationAppCard.GetActivityAppCardExceptionMessage(ActivityValidationStatus status)
        {
            return status.HasFlag(ActivityValidationStatus.CardFound) || status.HasFlag(ActivityValidationStatus.ExternalCardFound) || status.HasFlag(ActivityValidationStatus.AnyCardFound) ? null
                : PopupException?.Expression != null ? null
                : string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.NoAppCardPopupExceptionRequired,
                    UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameApplicationCard,
                    UIAutomationNext.Properties.UiPath_UIAutomationNext.CategoryInput);
        }

        #region Properties
        /// <summary>
        /// Only a PopupDetectedException is used; the cast in ExecuteAsync turns any other
        /// exception type into null, and the activity then waits for a popup itself.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyPopupDetectedException))]
        [LocalizedDescription(nameof(Resources.PropertyPopupDetectedExceptionDescription))]
        public InArgument<Exception> PopupException { get; set; }

        /// <summary>
        /// Passed unchanged as ButtonsOrder in every handle request.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyPopupPreferredButtons))]
        [LocalizedDescription(nameof(Resources.PropertyPopupPreferredButtonsDescription))]
        public InArgument<string[]> PreferredButtons { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyPopupHandled))]
        [LocalizedDescription(nameof(Resources.PropertyPopupHandledDescription))]
        public OutArgument<NPopupHandleState> PopupHandled { get; set; }

        /// <summary>
        /// Seconds to wait for a popup when no exception is supplied; ExecuteAsync rounds it to one
        /// decimal and clamps it at zero, so 2.46 becomes 2.5 and -1 becomes 0.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryCommon))]
        [LocalizedDisplayName(nameof(Resources.PropertyPopupAppearTimeout))]
        [LocalizedDescription(nameof(Resources.PropertyPopupAppearTimeoutDescription))]
        [NextArgumentSetting(nameof(PopupAppearTimeout))]
        [DefaultValue(null)]
        public InArgument<double> PopupAppearTimeout { get; set; }

        /// <summary>
        /// Hidden from the property grid and not serialized by the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public TargetAnchorable Target { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public InArgument<UiElement> InUiElement { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public OutArgument<UiElement> OutUiElement { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public override InArgument<double> Timeout { get; set; }

        /// <summary>
        /// Turns on semantic matching in each handle request, the start and consume pair of the
        /// consumption service, and changes which warnings are logged.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyPopupEnableAI))]
        [LocalizedDescription(nameof(Resources.PropertyPopupEnableAIDescription))]
        [DefaultValue(false)]
        public bool EnableAI { get; set; }
        #endregion

        /// <summary>
        /// Resolves popups to handle, handles them one at a time until one ends Handled or Failed,
        /// then logs, throws on failure or returns the final state.
        /// </summary>
        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken token)
        {
            IRuntimeContext runtimeContext = PrepareRuntimeContext(context, token);

            var popupException = context.Get(PopupException) as PopupDetectedException;
            var popupInformation = popupException?.PopupInfo;
            double timeout = Math.Max(Math.Round(PopupAppearTimeout.Get(context), 1), 0);
            string[] buttonsConfigured = PreferredButtons.Get(context);
            NClosePopupTelemetryData popupTelemetry =
                new NClosePopupTelemetryData { InputException = popupException?.ToString(), Timeout = timeout, PreferredButtons = buttonsConfigured };
            // The same popupTelemetry object is filled in further below with per-popup entries and
            // any caught exception.
            TelemetryOperation?.SetCustomDataKey("Result", popupTelemetry);

            if (EnableAI)
            {
                // The operation id comes from StartAsync; ConsumeAsync is called later only if the
                // final state is Handled.
                var operationContext = _contextService.Value.GetCurrentContext();
                operationContext.Feature = SemanticFeature.ClosePopup;
                operationContext.OperationId = await _consumptionService.Value.StartAsync(token);
            }

            // Capacity follows the supplied popup count, or zero when the activity has to wait for
            // a popup.
            List<HandlePopupResult> popupResults = new List<HandlePopupResult>(popupInformation?.Count ?? 0);
            try
            {
                // A cancellation during this delay throws into the catch below and leaves
                // popupResults empty, so the final state is the enum default.
                if (runtimeContext.DelayBefore > 0)
                {
                    await Task.Delay(runtimeContext.DelayBefore, token);
                }

                string strategyName = null;
                // Waiting happens only without an input exception; otherwise strategyName stays
                // null in telemetry.
                if (popupException == null)
                {
                    (strategyName, popupInformation) = await WaitForPopup(timeout, runtimeContext, token);
                }

                if (popupInformation != null)
                {
                    foreach (var popup in popupInformation)
                    {
                        // Cancellation ends the loop but keeps the results gathered so far, and
                        // those still decide the outcome.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }

                        PopupHandleRequest request = new PopupHandleRequest
                        {
                            PopupInformation = popup,
                            ButtonsOrder = buttonsConfigured,
                            EnableAI = EnableAI
                        };

                        // Popups are handled in the order the detection list gives them.
                        HandlePopupResult popupResult = await _runtimePopupHandlerService.Value.HandlePopupsAsync(request, token);
                        popupResults.Add(popupResult);

                        // DetectedElementsCount groups click targets by element type, so targets
                        // of types A, A and B give {A: 2, B: 1}.
                        popupTelemetry.PopupsList.Add(new PopupTelemetryData
                        {
                            MatchMethod = popupResult.MatchMethod,
                            PopupDetectionStrategy = strategyName,
                            PopupHandleState = popupResult.HandleState,
                            MatchedButtonText = popupResult.MatchedText,
                            MatchedButtonType = popupResult.MatchedButton?.Target?.ElementType ?? default,
                            ClosedWithEscKey = popupResult.ClosedWithEscKey,
                            DetectedElementsCount = popupResult.ClickTargets?.GroupBy(t => t.ElementType).ToDictionary(kv => kv.Key, kv => kv.Count()),
                            SemanticMatchException = popupResult.SemanticMatchException?.ToTelemetryException()
                        });
                        // Stops at the first final outcome; any other state, such as
                        // InteractiveInFailed, moves on to the next popup.
                        if (popupResult.HandleState is NPopupHandleState.Handled or NPopupHandleState.Failed)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, cancellation included, is traced and stored in telemetry instead
                // of rethrown; the outcome then comes from the results collected before it.
                e.Trace(System.Diagnostics.TraceEventType.Error);
                popupTelemetry.ExecutionException = e.ToTelemetryException();
            }

            // The last result decides, and an empty list yields the default enum value.
            NPopupHandleState popupState = popupResults.LastOrDefault()?.HandleState ?? default;

            LogMessages(popupState, popupResults, runtimeContext.Logger);

            if (popupState == NPopupHandleState.Failed)
            {
                if (popupException != null)
                {
                    // Rethrows the caller's exception with its original stack trace, so the
                    // workflow sees the same popup error it passed in.
                    ExceptionDispatchInfo.Capture(popupException).Throw();
                }

                throw new PopupCouldNotBeClosedException(UIAutomationNext.Properties.UiPath_UIAutomationNext.PopupDetectedException, null);
            }

            // AI usage is consumed only for a successful close; Failed has already thrown above,
            // and other states skip this.
            if (popupState == NPopupHandleState.Handled && EnableAI)
            {
                await _consumptionService.Value.ConsumeAsync(token);
            }

            // Carries the state to OnEndExecute, which writes it to PopupHandled.
            return new ActivityResult<NPopupHandleState>(runtimeContext, null, popupState);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            // Any other result type leaves PopupHandled unset.
            if (result is ActivityResult<NPopupHandleState> finalState)
                context.SetValue(PopupHandled, finalState.Value);
        }

        private void LogMessages(NPopupHandleState popupState, List<HandlePopupResult> popupResults, ILogger logger)
        {
            if (logger == null)
            {
                return;
            }

            // Warns when no button text matched on some popup and the run did not end Handled; the
            // hint to use AI is appended only when AI is off.
            if (popupState != NPopupHandleState.Handled && popupResults.FirstOrDefault(p => p.HandleState == NPopupHandleState.InteractiveInFailed) != null)
            {
                var message = UIAutomationNext.Properties.UiPath_UIAutomationNext.ClosePopupNoTextMatch;
                if (!EnableAI)
                {
                    message += " " + UIAutomationNext.Properties.UiPath_UIAutomationNext.ClosePopupConsiderUsingAI;
                }

                logger.Log(message, System.Diagnostics.TraceEventType.Warning);
            }

            if (EnableAI)
            {
                // Only the first semantic failure is reported; a Forbidden status is replaced by
                // the AI-restricted resource text, and other statuses show the exception message.
                var semanticMatchException = popupResults.FirstOrDefault(p => p.SemanticMatchException != null)?.SemanticMatchException;
                if (semanticMatchException != null)
                {
                    var msg = semanticMatchException.StatusCode == HttpStatusCode.Forbidden ? UIAutomationNext.Properties.UiPath_UIAutomationNext.ClosePopupAIRestricted : semanticMatchException.Message;
                    logger.Log(string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.ClosePopupAIFailure, msg), System.Diagnostics.TraceEventType.Warning);
                }
            }
        }

        /// <summary>
        /// Polls the fault analyzer until one analysis holds a PopupDetection with targets, or
        /// until the timeout or the caller cancels. Returns null for both values when nothing is
        /// found, and ExecuteAsync then skips handling.
        /// </summary>
        private async Task<(string strategyName, List<PopupDetection> popupInfo)> WaitForPopup(double timeout, IRuntimeContext context, CancellationToken token)
        {
            // The linked token fires when either the timeout elapses or the caller's token is
            // cancelled.
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new CancellationTokenSource(TimeSpan.FromSeconds(timeout)).Token, token);
            var linkedToken = cancellationTokenSource.Token;
            AnalysisInformation anyCustomStrategy = null;
            bool useParentCancellationToken = true;
            do
            {
                // The first pass uses only the caller's token, so even a zero timeout gets one
                // full collection pass; later passes also stop at the timeout.
                var cancellationToken = useParentCancellationToken ? token : linkedToken;
                useParentCancellationToken = false;
                // Takes the first analysis whose detections contain a non-null PopupDetection with
                // Targets; a null result from CollectData leaves anyCustomStrategy null and the
                // loop polls again.
                anyCustomStrategy = (await _activityFaultAnalyzer.Value.CollectData(new ActivityRuntimeTargetContext
                    {
                        TargetAppNode = context.GetMainWindowNode(),
                        ApplicationRuntimeData = context.ApplicationRuntimeData
                    },
                    false,
                    CollectDataSettings.DefaultClosePopupSettings, cancellationToken))?.AnalysisInformation
                ?.FirstOrDefault(ai => (ai.Detections?.OfType<PopupDetection>()?.Any(pi => pi != null && pi.Targets != null)).GetValueOrDefault());
            }
            while (anyCustomStrategy == null && !linkedToken.IsCancellationRequested);
            string strategyName = anyCustomStrategy?.SourceStrategyName;
            // Applies the same non-null and Targets filter, so the handler never receives a
            // detection without targets.
            List<PopupDetection> popupInfo = anyCustomStrategy?.Detections?.OfType<PopupDetection>().Where(pi => pi != null && pi.Targets != null).ToList();

            return (strategyName, popupInfo);
        }
    }
}
