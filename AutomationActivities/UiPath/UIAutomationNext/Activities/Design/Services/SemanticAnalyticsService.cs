using System.Activities;
using System.Activities.Presentation.Model;
using System.Linq;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Reports through telemetry what the expressions written into the activities are made of: their
    /// tokens, the variables they use and the application their selector names.
    /// </summary>
    internal class SemanticAnalyticsService : ISemanticAnalyticsService
    {
        private const string DefaultEventName = "SemanticData";

        private readonly IUIATelemetryService _telemetryService;
        private readonly ISelectorService _selectorService;
        private readonly IExpressionTokenizerService _expressionTokenizerService;
        private readonly IArgumentStringViewService _argumentStringViewService;

        public SemanticAnalyticsService(IUIATelemetryService telemetryService, ISelectorService selectorService,
            IExpressionTokenizerService expressionTokenizerService, IArgumentStringViewService argumentStringViewService)
        {
            _telemetryService = telemetryService;
            _selectorService = selectorService;
            _expressionTokenizerService = expressionTokenizerService;
            _argumentStringViewService = argumentStringViewService;
        }

        public bool TrackData(SemanticDataCore toSend, string eventName = null)
        {
            // Null data or disabled telemetry sends nothing and reports false.
            if (toSend == null || !_telemetryService.IsEnabled)
            {
                return false;
            }

            // Events without a name are sent as SemanticData.
            _telemetryService.TrackEvent(toSend, eventName ?? DefaultEventName);
            return true;
        }

        public bool TrackData(ModelItem activityModelItem, string expressionProperty)
        {
            var expression = GetExpression(activityModelItem, expressionProperty);
            // Only InArgument<string> properties with a non-empty string view are reported.
            if (string.IsNullOrEmpty(expression))
            {
                return false;
            }

            // Tokens are counted per type, and tokens with a null type are counted under the empty
            // key. The app name is read only when the expression parses as a selector, otherwise
            // it is null.
            var data = new SemanticDataCore
            {
                ActivityType = activityModelItem.ItemType.Name,
                PropertyName = expressionProperty,
                TokenCounts = _expressionTokenizerService.Tokenize(expression)
                    .GroupBy(t => t.Type)
                    .ToDictionary(g => g.Key ?? string.Empty, g => g.Count()),
                VariableCount = TryGetVariables(activityModelItem, expressionProperty, out var variables) ? variables.Length : 0,
                Application = _selectorService.TryCreate(expression, out _) ? _selectorService.GetAppName(expression, true) : null
            };
            return TrackData(data);
        }

        public bool TryGetVariables(ModelItem modelItem, string property, out VariableInfo[] variables)
        {
            variables = null;
            // A null item, or a value that is not an InArgument<string>, gives false and null
            // variables.
            if (modelItem?.Properties[property]?.ComputedValue is not InArgument<string> argument)
            {
                return false;
            }

            // Each used name becomes a string variable with no value.
            variables = _argumentStringViewService.GetUsedVariables(argument)
                .Select(name => new VariableInfo(name, null, typeof(string)))
                .ToArray();
            return true;
        }

        private string GetExpression(ModelItem modelItem, string property) =>
            modelItem?.Properties[property]?.ComputedValue is InArgument<string> argument
                ? _argumentStringViewService.ArgumentToStringView(argument)
                : null;
    }
}
