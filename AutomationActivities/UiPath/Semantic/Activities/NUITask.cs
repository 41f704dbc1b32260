/*
 * Runs a UI task given as a text instruction through a task service, and returns its result and an
 * optional execution trace as workflow outputs. CacheMetadata rejects an empty Task at validation
 * time. ExecuteAsync parses the optional custom configuration string and gathers task, agent type,
 * logging and timeout settings into a UITaskData. It then picks the node to work on by agent type
 * and awaits the service. OnEndExecute copies the returned result text and trace into the Result
 * and ExecutionTrace arguments.
 */
using System;
using System.Activities;
using System.Activities.Statements;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.Semantic.Activities
{
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameUITask))]
    [LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionUITask))]
    [ActivityType(SelectionActivityType.UITask)]
    [LocalizedActivityCategory]
    public class NUITask : TargetWithInputMode
    {
        private readonly Lazy<IUITaskService> _uiTaskService;

        public NUITask() : this(null)
        {
        }

        internal NUITask(IServiceResolver resolver) : base(resolver)
        {
            _uiTaskService = CreateService<IUITaskService>(resolver);
        }

        [DefaultValue(null)]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyTask))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyTaskDescription))]
        public InArgument<string> Task { get; set; }

        /// <summary>
        /// Only NUITaskAgentType.Browser makes ExecuteAsync use the main window node; every other
        /// value searches for the focused window.
        /// </summary>
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyAgentType))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyAgentTypeDescription))]
        public InArgument<NUITaskAgentType> AgentType { get; set; }

        [DefaultValue(null)]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyTaskResult))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyTaskResultDescription))]
        public OutArgument<string> Result { get; set; }

        [DefaultValue(null)]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyCustomConfiguration))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyCustomConfigurationDescription))]
        public InArgument<string> CustomConfiguration { get; set; }

        /// <summary>
        /// For execution, only whether this argument is bound matters: a non-null ExecutionTrace
        /// sets IsExecutionTraceEnabled.
        /// </summary>
        [DefaultValue(null)]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        public OutArgument<string> ExecutionTrace { get; set; }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // Adds a design-time validation error when Task is empty, so the task text must be set
            // before the workflow runs.
            if (Task.IsEmptyString())
            {
                metadata.AddValidationError(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertyTask));
            }
        }

        internal async override Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context,
            CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            var customConfigString = context.Get(CustomConfiguration);

            // A missing or whitespace-only configuration gives a null CustomConfig and no parse is
            // attempted.
            var customConfig = !string.IsNullOrWhiteSpace(customConfigString)
                ? customConfigString.ToObject<UITaskCustomConfig>(false)
                : null;

            // Each execution gets a new OperationId, so repeated runs of the same activity
            // instance carry distinct ids. InputMethod falls back to the enum default when the
            // runtime context has none.
            var data = new UITaskData
            {
                Activity = this,
                InputMethod = runtimeContext.InputMethod.GetValueOrDefault(),
                IsHighlightEnabled = runtimeContext.IsHighlightEnabled,
                Timeout = runtimeContext.Timeout,
                OperationId = Guid.NewGuid(),
                Task = context.Get(Task),
                AgentType = context.Get(AgentType),
                Logger = runtimeContext.Logger,
                LogLevel = context.GetSettingOrDefault<RuntimeLogLevel>(Property.UITaskLogLevel),
                IsExecutionTraceEnabled = ExecutionTrace != null,
                IsContinueOnErrorEnabled = runtimeContext.ContinueOnError,
                CustomConfig = customConfig
            };

            ActivityStart(runtimeContext, data);
            SetTelemetryData(data.InputMethod, runtimeContext);

            // Browser agents reuse the main window node, which is null when there is no
            // application data or main window. Other agent types await a search for the focused
            // window. This NodeX is also the node returned in the result.
            data.NodeX = data.AgentType == NUITaskAgentType.Browser
                ? runtimeContext.ApplicationRuntimeData?.MainWindow?.NodeX
                : await SearchFocusedWindowAsync(runtimeContext, cancellationToken);

            // The service gets the whole UITaskData, including the logger and the log level read
            // from the UITaskLogLevel setting.
            var result = await _uiTaskService.Value.ExecuteAsync(data, cancellationToken);

            // The typed result carries the service's UITaskResult so that OnEndExecute can read
            // it.
            return new ActivityResult<UITaskResult>(runtimeContext, data.NodeX, result);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            // Outputs are written only for a typed UITaskResult result; a null Value sets both
            // outputs to null, and a plain ActivityResult leaves them unchanged.
            if (result is ActivityResult<UITaskResult> uiTaskResult)
            {
                context.Set(Result, uiTaskResult.Value?.Result);
                context.Set(ExecutionTrace, uiTaskResult.Value?.ExecutionTrace);
            }
        }
    }
}
