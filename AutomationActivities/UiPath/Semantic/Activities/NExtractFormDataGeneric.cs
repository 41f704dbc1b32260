using System;
using System.Activities;
using System.Collections.Generic;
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
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using NExtractFormData = UiPath.Semantic.Activities.Models.ExtractFormData;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities
{
    [ActivityType(SelectionActivityType.NExtractFormDataGeneric)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameSemanticExtractFormData))]
    [LocalizedDescription(nameof(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityDescriptionSemanticExtractFormData))]
    public class NExtractFormDataGeneric<T> : TargetBase, IExtractFormDataActivity
    {
        private readonly Lazy<ISemanticActivityActionService> _actionService;

        public NExtractFormDataGeneric() : this(null)
        {
        }

        internal NExtractFormDataGeneric(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _actionService = CreateService<ISemanticActivityActionService>(serviceResolver);
        }

        /// <summary>
        /// Throws before any UI work when no field mappings are set, because there would be nothing
        /// to extract.
        /// </summary>
        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            if (FieldMappings.IsNullOrEmpty())
                throw new UiAutomationException(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.NoFieldDiscovered);

            NExtractFormData data;
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            data = new NExtractFormData()
            {
                Activity = this,
                NodeX = runtimeContext.ApplicationRuntimeData.MainWindow.NodeX,
                FieldMappings = FieldMappings,
                TelemetryCallback = (key, value) => TelemetryOperation?.SetCustomDataKey(key, value)
            };

            // ActivityStart runs before the optional delay, so the delay is not counted in the
            // timeout token created afterwards.
            ActivityStart(runtimeContext, data);

            if (runtimeContext.DelayBefore > 0)
                await Task.Delay(runtimeContext.DelayBefore, cancellationToken);

            // The execute timeout and cancellation are combined into one token for the extraction
            // call.
            var timeouteToken = new TimeoutToken(runtimeContext.GetExecuteTimeout(), cancellationToken);
            var formData = await _actionService.Value.ExtractFormDataAsync<T>(data, timeouteToken);

            // The typed result carries the extracted value to OnEndExecute, which writes it to
            // FormData.
            return new ActivityResult<T>(runtimeContext, data.NodeX, formData);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);
            // FormData is set only when the result is the typed ActivityResult<T>; other results
            // leave it unset.
            if (result is ActivityResult<T> activityResult)
                context.Set(FormData, activityResult.Value);
        }

        /// <summary>
        /// Hidden from the property grid, so it is expected to be filled in by something other than
        /// that grid.
        /// </summary>
        [BrowsableAttribute(false)]
        public IDictionary<string, string> FieldMappings { get; set; }

        /// <summary>
        /// Gets or sets an optional variable to store the extracted form data in. Default ‘string’ type.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertySemanticFormData))]
        [LocalizedDescription(nameof(Resources.SemanticFormDataToolTip))]
        [DefaultValue(null)]
        public OutArgument<T> FormData { get; set; }
        private void SetTelemetryKey(string key, object value)
        {
            TelemetryOperation?.SetCustomDataKey(key, value);
        }
    }
}
