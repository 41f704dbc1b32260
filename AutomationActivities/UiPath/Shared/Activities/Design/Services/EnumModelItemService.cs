using System;
using System.Activities.Presentation.Model;
using UiPath.Shared.Activities.Design.Services.Interfaces;

namespace UiPath.Shared.Activities.Design.Services
{
    /// <summary>
    /// Reads the enum value an argument of the designer's model holds, whether it was written as a
    /// literal or as an expression naming the values.
    /// </summary>
    public class EnumModelItemService
    {
        private readonly IEnumService _enumService;
        private readonly ModelItemService _modelItemService;

        public EnumModelItemService(IEnumService enumService, ModelItemService modelItemService)
        {
            _enumService = enumService;
            _modelItemService = modelItemService;
        }

        /// <summary>
        /// The value of the argument as the given enum, or null when it is unset or its expression
        /// names no value.
        /// </summary>
        public object GetLiteral(Type enumType, ModelItem argument)
        {
            if (enumType == null || argument == null)
                return null;

            var expression = ModelItemService.Expression(argument);
            var literal = expression?.GetType().GetProperty("Value")?.GetValue(expression);
            if (literal != null && expression.GetType().IsGenericType && expression.GetType().GetGenericTypeDefinition() == typeof(System.Activities.Expressions.Literal<>))
                return Enum.ToObject(enumType, Convert.ToInt32(literal));

            var value = _enumService.ParseExpression(enumType, _modelItemService.GetExpressionText(argument));
            return value == null ? null : Enum.ToObject(enumType, value.Value);
        }
    }
}
