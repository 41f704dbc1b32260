/*
 * Runs a script string in a web page against a found element, or against the application's main
 * window when no target is given. ExecuteAsync reads the script, input parameter and execution
 * world, rejects a blank script, chooses the node, sets the timeout and calls the action service.
 * The string it gets back travels in an ActivityResult<string>, which OnEndExecute writes into
 * ScriptOutput. CacheMetadata registers ScriptOutput so that write is possible.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Properties;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Injects JavaScript code into a web page to read and update the UI.
    /// </summary>
    [ActivityType(SelectionActivityType.NInjectJsScript)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameInjectJsScript))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionInjectJsScript))]
    public class NInjectJsScript : TargetBase
    {
        public NInjectJsScript() : this(null) { }

        internal NInjectJsScript(IServiceResolver serviceResolver) : base(serviceResolver) { }

        /// <summary>
        /// The string input parameter to the Javascript function.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyInputParameter))]
        [LocalizedDescription(nameof(Resources.PropertyInputParameterDescription))]
        public InArgument<string> InputParameter { get; set; }

        /// <summary>
        /// The script code to inject.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyScriptCode))]
        [LocalizedDescription(nameof(Resources.PropertyScriptCodeDescription))]
        public InArgument<string> ScriptCode { get; set; }

        /// <summary>
        /// The script code output value.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyScriptOutput))]
        [LocalizedDescription(nameof(Resources.PropertyScriptOutputDescription))]
        public OutArgument ScriptOutput { get; set; }

        /// <summary>
        /// Determines how the javascript is executed in the browser.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyExecutionWorld))]
        [LocalizedDescription(nameof(Resources.PropertyExecutionWorldDescription))]
        [NextArgumentSetting("InjectJsExecutionWorld")]
        [DefaultValue(null)]
        public InArgument<NExecutionWorld> ExecutionWorld { get; set; }

        /// <summary>
        /// The override only forwards to the base property. Its purpose is the Browsable(false)
        /// attribute, which hides the healing-agent setting from the property grid for this
        /// activity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior
        {
            get => base.HealingAgentBehavior;
            set => base.HealingAgentBehavior = value;
        }


        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // ScriptOutput is an untyped OutArgument, so it is added explicitly as a runtime
            // argument under its own name so OnEndExecute can set it.
            metadata.AddRuntimeArgument(ScriptOutput, nameof(ScriptOutput));
        }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken token)
        {
            var runtimeContext = PrepareRuntimeContext(context, token);
            var data = new InjectJsScriptData
            {
                Activity = this,
                Script = ScriptCode.Get(context),
                InputParameter = InputParameter.Get(context),
                ExecutionWorld = ExecutionWorld.Get(context)
            };

            // A null, empty or whitespace-only script such as "   " fails here, before any element
            // search or browser call.
            if (string.IsNullOrWhiteSpace(data.Script))
                throw new UiAutomationException(string.Format(UiPath_UIAutomationNext.ExceptionRequiredArgument, UiPath_UIAutomationNext.PropertyScriptCode));

            // With a target or an enclosing UI element, the element is searched for. Otherwise the
            // script runs against the node of the application's main window.
            if (IsTargetOrInUiElementDefined(runtimeContext))
                data.NodeX = await SearchNodeAsync(runtimeContext, token);
            else
                data.NodeX = runtimeContext.ApplicationRuntimeData.MainWindow.NodeX;

            // The timeout goes into the data so the action service can bound the script run.
            data.Timeout = runtimeContext.GetExecuteTimeout();
            // A null result from the service becomes an empty string, so ScriptOutput receives ""
            // rather than null.
            var scriptResult = await ActivityActionService.Value.InjectJsScriptAsync(data, token) ?? string.Empty;
            return new ActivityResult<string>(runtimeContext, data.NodeX, scriptResult);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            // Only a string-typed result carries script output. Any other result type leaves
            // ScriptOutput untouched.
            if (result is ActivityResult<string> scriptResultResult)
                context.Set(ScriptOutput, scriptResultResult.Value);
        }
    }
}
