/*
 * Tracks semantic data, either prebuilt or taken from a model item's expression property, and
 * reads a property's variables in Try style.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Models;


namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface ISemanticAnalyticsService
    {
        bool TrackData(SemanticDataCore toSend, string eventName = null);

        bool TrackData(ModelItem activityModelItem, string expressionProperty);

        bool TryGetVariables(ModelItem modelItem, string property, out VariableInfo[] variables);
    }
}
