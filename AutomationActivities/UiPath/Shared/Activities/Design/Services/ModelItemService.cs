using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Shared.Activities.Design.Services
{
    /// <summary>
    /// Walks the designer's model tree and reads the arguments it holds.
    /// </summary>
    public class ModelItemService
    {
        /// <summary>
        /// Every item below the root, depth first, that the filter accepts; the root itself is not
        /// returned and each item is visited once.
        /// </summary>
        public IEnumerable<ModelItem> GetChildren(ModelItem root, Func<ModelItem, bool> filter)
        {
            var visited = new HashSet<ModelItem> { root };
            var pending = new Stack<ModelItem>(Children(root).Reverse());
            while (pending.Count > 0)
            {
                var item = pending.Pop();
                if (!visited.Add(item))
                    continue;

                if (filter(item))
                    yield return item;

                foreach (var child in Children(item).Reverse())
                    pending.Push(child);
            }
        }

        public ModelItem GetParent(ModelItem modelItem, Func<ModelItem, bool> parentFilter)
        {
            return GetParents(modelItem, parentFilter).FirstOrDefault();
        }

        /// <summary>
        /// The ancestors the filter accepts, nearest first.
        /// </summary>
        public IEnumerable<ModelItem> GetParents(ModelItem modelItem, Func<ModelItem, bool> parentFilter)
        {
            for (var parent = modelItem?.Parent; parent != null; parent = parent.Parent)
            {
                if (parentFilter(parent))
                    yield return parent;
            }
        }

        /// <summary>
        /// The nearest ancestor that has a property of the given name and type.
        /// </summary>
        public ModelItem GetParentActivityContainingProperty<T>(string propertyName, ModelItem modelItem)
        {
            return GetParent(modelItem, p => typeof(T).IsAssignableFrom(p.Properties[propertyName]?.PropertyType ?? typeof(void)));
        }

        /// <summary>
        /// The expression text of an argument item, or null when it holds no text expression.
        /// </summary>
        public string GetExpressionText(ModelItem argument)
        {
            return (Expression(argument) as ITextExpression)?.ExpressionText;
        }

        /// <summary>
        /// Reads the value of an argument item whose expression is a literal of type T.
        /// </summary>
        public bool TryGetLiteralValue<T>(ModelItem argument, out T value)
        {
            if (Expression(argument) is Literal<T> literal)
            {
                value = literal.Value;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// The type argument of a generic property such as InArgument&lt;T&gt;, or null.
        /// </summary>
        public Type GetGenericArgumentType(ModelProperty property)
        {
            var type = property?.PropertyType;
            return type != null && type.IsGenericType ? type.GetGenericArguments()[0] : null;
        }

        internal static object Expression(ModelItem argument)
        {
            return (argument?.GetCurrentValue() as Argument)?.Expression;
        }

        private static IEnumerable<ModelItem> Children(ModelItem item)
        {
            foreach (var property in item.Properties)
            {
                var value = property.Value;
                if (value == null)
                    continue;

                if (property.Collection != null)
                {
                    foreach (var child in property.Collection)
                        yield return child;
                }
                else if (property.Dictionary != null)
                {
                    foreach (var pair in property.Dictionary)
                        yield return pair.Value;
                }
                else
                {
                    yield return value;
                }
            }
        }
    }
}
