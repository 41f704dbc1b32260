using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.Shared.Activities.Design.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Converters
{
    /// <summary>
    /// The browser that the designer offers, stored in the activity as the browser type argument;
    /// an argument that is not a plain value has no browser to show.
    /// </summary>
    internal class RuntimeBrowserTypeEditorConverter : IEnumEditorConverter<RuntimeBrowserType, NBrowserType>
    {
        public InArgument<NBrowserType> Convert(RuntimeBrowserType input) => new(input.ToBrowserType());

        public RuntimeBrowserType? ConvertBack(InArgument<NBrowserType> inArgument, ModelItem modelItem) =>
            inArgument?.Expression is System.Activities.Expressions.Literal<NBrowserType> literal
                ? literal.Value.ToRuntimeBrowserType()
                : null;
    }
}
