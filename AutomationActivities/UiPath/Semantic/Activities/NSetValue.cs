/*
 * Sets a value on a page element found through semantic targeting, after checking the value, the
 * browser type and the target kind. ExecuteAsync builds a SetValueData and starts a consumption
 * operation whose id goes onto the shared current operation context. It then searches for the
 * element, fills the data from the match and passes it to the action service. Consumption is
 * driven by the explicit Start and Consume calls here, since the data marks it as not required
 * elsewhere.
 */
using Newtonsoft.Json;
using System;
using System.Activities;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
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
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.Semantic.Activities
{
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameSemanticSetValue))]
    [LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionSemanticSetValue))]
    [ActivityType(SelectionActivityType.SemanticSetValue)]
    [LocalizedActivityCategory]
    public class NSetValue : TargetWithInputMode
    {
        /// <summary>
        /// Each service sits behind a Lazy, so its Value is only evaluated when ExecuteAsync first
        /// reads it.
        /// </summary>
        private readonly Lazy<ISemanticActivityActionService> _actionService;
        private readonly Lazy<ISemanticActivityConsumptionService> _consumptionService;
        private readonly Lazy<IOperationContextService> _contextService;

        public NSetValue() : this(null)
        {
        }

        internal NSetValue(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _actionService = CreateService<ISemanticActivityActionService>(serviceResolver);
            _consumptionService = CreateService<ISemanticActivityConsumptionService>(serviceResolver);
            _contextService = CreateService<IOperationContextService>(serviceResolver);
        }

        [DefaultValue(null)]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyValue))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyValueDescription))]
        public InArgument<string> Value { get; set; }

        [DefaultValue(false)]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyEnableValidation))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyEnableValidationDescription))]
        public bool EnableValidation { get; set; }

        internal async override Task<UiPath.UIAutomationNext.Activities.ActivityResult> ExecuteAsync(
            IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            // The runtime context is prepared first because every later check reads the target
            // application, browser type or target from it.
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            var value = Value.Get(context);

            // Null, empty or whitespace-only values fail before ActivityStart, the search or the
            // consumption start.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new UiAutomationException(UiPath_UIAutomationNext.ValueNotProvided);
            }

            var browserType = runtimeContext.ApplicationRuntimeData.TargetApplication.BrowserType;

            // Only browser types listed in Constants.SemanticRuntimeBrowserTypes pass; any other
            // browser fails with the activity name in the exception.
            if (!Constants.SemanticRuntimeBrowserTypes.Contains(browserType))
            {
                throw new UnsupportedBrowserException(UiPath_UIAutomationNext.ActivityNameSemanticSetValue);
            }

            // The target must use semantic matching, because the later match is tested as an
            // ISemanticElementMatch.
            if (!runtimeContext.Target.UsesSemantic())
            {
                throw new UnsupportedTargetException(string.Format(UiPath_UIAutomationNext.InvalidTargetElementForSemanticActivityType,
                    UiPath_UIAutomationNext.ActivityNameSemanticSetValue));
            }

            // Element, Value and Cache are filled only after a successful search; NodeX starts as
            // the main window's node and is what the result returns.
            var data = new SetValueData
            {
                Activity = this,
                NodeX = runtimeContext.ApplicationRuntimeData.MainWindow.NodeX,
                InputMethod = InputMethod.Semantic,
                TelemetryCallback = (key, valueToSend) => TelemetryOperation?.SetCustomDataKey(key, valueToSend),
                EnableValidation = EnableValidation,
                IsOperationConsumptionRequired = false // this activity handles consumption manually
            };

            ActivityStart(runtimeContext, data);

            // Feature and operation id are written before the search, so the consumption operation
            // already exists while searching and setting. If any later step throws, ConsumeAsync
            // is not reached.
            var operationContext = _contextService.Value.GetCurrentContext();
            operationContext.Feature = SemanticFeature.SetValue;
            operationContext.OperationId =
                await _consumptionService.Value.StartAsync(cancellationToken);

            var foundResult = await SearchAsync(runtimeContext, cancellationToken);

            // Throws when the search result, its target or its match is null, when the match is
            // not semantic, or when its Element is null; the empty property pattern only tests for
            // non-null.
            if (foundResult?.Target?.ElementMatch is not ISemanticElementMatch
                {
                    Element: { }
                } match)
            {
                throw new NodeNotFoundException();
            }

            // A cancelled search returns a result with a null node instead of throwing, and
            // nothing is set or consumed.
            if (cancellationToken.IsCancellationRequested)
            {
                return new UiPath.UIAutomationNext.Activities.ActivityResult(runtimeContext, null);
            }

            data.Element = match.Element;
            data.Value = value;
            data.Cache = foundResult.SemanticCache;
            // This runs before SetTelemetryData, so telemetry reports whatever input method this
            // call leaves in data.
            data.UpdateInputModeIfRequired(foundResult, runtimeContext);

            SetTelemetryData(data.InputMethod, runtimeContext);
            await _actionService.Value.SetValueAsync(data, cancellationToken);
            // Consumption is recorded only after SetValueAsync completes without throwing.
            await _consumptionService.Value.ConsumeAsync(cancellationToken);

            return new UiPath.UIAutomationNext.Activities.ActivityResult(runtimeContext, data.NodeX);
        }
    }
}
