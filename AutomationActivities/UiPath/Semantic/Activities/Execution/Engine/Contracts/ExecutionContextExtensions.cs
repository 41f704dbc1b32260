/*
 * Reads matching and form details from an execution context so that strategies need not walk its
 * nested objects. The value-matching request builders pair the source element's value and display
 * name with the candidate options, which are labelled with the target element's name. Click point
 * and framework info come from the target's raw UI node when one can be obtained. Form input and
 * element types are kept in the context's TypedBag under fixed string keys, so each getter returns
 * what the matching setter last stored, or its default.
 */
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
#nullable enable
namespace UiPath.Semantic.Activities.Execution.Engine.Contracts
{
    internal static class ExecutionContextExtensions
    {
        public static ValueMatchingRequest CreateValueMatchingRequest(this IExecutionContext context, string[] items)
        {
            // SourceElement is dereferenced without a null check here. Semantic matching counts as
            // enabled when the context has no Options.
            return context.CreateValueMatchingRequest(context.Matching.SourceElement.Value, items, context.Options?.IsSemanticValueMatchingEnabled ?? true);
        }

        public static ValueMatchingRequest CreateValueMatchingRequest(this IExecutionContext context, string value, string[] items, bool isSemanticValueMatchingEnabled)
        {
            // Either label is null when its source or target element is missing.
            return new ValueMatchingRequest
            {
                Value = value,
                ValueLabel = context.Matching.SourceElement?.GetDisplayName(),
                Options = items,
                OptionsLabel = context.Matching.TargetElement?.GetDisplayName(),
                IsSemanticValueMatchingEnabled = isSemanticValueMatchingEnabled
            };
        }

        public static bool TryGetClickPointInfo(this IExecutionContext context, out ClickPointInfo? clickPointInfo)
        {
            // The comparison with true turns a null anywhere in the chain into false, so a missing
            // match, target or raw node yields null and a false return.
            clickPointInfo = context.Matching?.TargetElement?.TryGetRawUiNodeElement(out var element) == true
                ? element.ClickPointInfo
                : null;
            return clickPointInfo != null;
        }

        public static DOMFrameworkType GetFrameworkType(this IExecutionContext context)
        {
            // With no match or target this returns the enum's default value.
            return context.Matching?.TargetElement?.GetFrameworkType() ?? default;
        }

        public static bool TryGetFrameworkInfo<T>(this IExecutionContext context, out T? frameworkInfo) where T : class, IDOMFrameworkInfo
        {
            // The cast with as leaves the result null, and the method false, when the stored
            // framework info is of some other type than T.
            frameworkInfo = context.Matching?.TargetElement?.TryGetRawUiNodeElement(out var element) == true
                ? element.FrameworkInfo as T
                : null;
            return frameworkInfo != null;
        }

        public static FormInputType GetFormInputType(this IExecutionContext context)
        {
            // Falls back to Unknown when nothing is stored under this key.
            return context.TypedBag.Get("FormInputType", FormInputType.Unknown);
        }

        public static void SetFormInputType(this IExecutionContext context, FormInputType type, bool replace = true)
        {
            // The replace flag is passed through unchanged to the bag.
            context.TypedBag.Set("FormInputType", type, replace);
        }

        public static FormElementType GetFormElementType(this IExecutionContext context)
        {
            // Falls back to Input when nothing is stored, unlike the input type's Unknown.
            return context.TypedBag.Get("FormElementType", FormElementType.Input);
        }

        public static void SetFormElementType(this IExecutionContext context, FormElementType type, bool replace = true)
        {
            context.TypedBag.Set("FormElementType", type, replace);
        }
    }
}
