using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// The literal value of a reference-type in argument of an activity, read through its model
    /// item; null when the property is missing, unset or bound to an expression.
    /// </summary>
    internal static class ModelItemArgumentValueExtensions
    {
        public static T GetInArgumentValue<T>(this ModelItem modelItem, string propertyName) where T : class
        {
            return (modelItem?.Properties[propertyName]?.ComputedValue as InArgument<T>).GetInArgumentValue();
        }
    }
}
