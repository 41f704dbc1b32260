using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities
{
    [ActivityType(SelectionActivityType.NFillForm)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameSemanticFillForm))]
    [LocalizedDescription(nameof(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityDescriptionSemanticFillForm))]
    public class NFillForm : TargetWithInputMode
    {
        private readonly Lazy<ISemanticActivityActionService> _actionService;

        public NFillForm() : this(null)
        {

        }

        internal NFillForm(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _actionService = CreateService<ISemanticActivityActionService>(serviceResolver);
        }

        /// <summary>
        /// Gets or sets the data source, on its root node JObject or JArray.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyDataSource))]
        [LocalizedDescription(nameof(Resources.PropertyDataSourceDescription))]
        [DefaultValue(null)]
        public InArgument<object> DataSource { get; set; }

        /// <summary>
        /// Gets or sets whether the field value is validated.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyEnableValidation))]
        [LocalizedDescription(nameof(Resources.PropertyEnableValidationDescription))]
        [DefaultValue(false)]
        public bool EnableValidation { get; set; }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            // The input method starts as Event and may be changed by UpdateInputModeIfRequired
            // below.
            var data = new FillFormData()
            {
                Activity = this,
                NodeX = runtimeContext.ApplicationRuntimeData.MainWindow.NodeX,
                DataSource = DataSource.Get(context),
                InputMethod = InputMethod.Event,
                TelemetryCallback = (key, value) => TelemetryOperation?.SetCustomDataKey(key, value),
                EnableValidation = EnableValidation
            };

            ActivityStart(runtimeContext, data);
            // The input mode must be settled before telemetry records it on the next line.
            data.UpdateInputModeIfRequired(null, runtimeContext);
            SetTelemetryData(data.InputMethod, runtimeContext);

            // The delay runs before the timeout token is created, so it does not use up the fill
            // timeout.
            if (runtimeContext.DelayBefore > 0)
                await Task.Delay(runtimeContext.DelayBefore, cancellationToken);

            var timeoutToken = new TimeoutToken(runtimeContext.GetExecuteTimeout(), cancellationToken);
            await _actionService.Value.FillFormAsync(data, timeoutToken);

            // This returns no value; the activity only acts on the UI.
            return new ActivityResult(runtimeContext, data.NodeX);
        }
    }
}
