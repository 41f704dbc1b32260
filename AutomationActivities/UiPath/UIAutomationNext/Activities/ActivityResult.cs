/*
 * Pairs the runtime context with the UI node an activity worked on, so callers get both back
 * together. The generic form adds a typed Value for results that produce data.
 */
using UiPath.UIAutomationNext.Contracts;
namespace UiPath.UIAutomationNext.Activities
{
    internal class ActivityResult<T> : ActivityResult
    {
        public ActivityResult(IRuntimeContext runtimeContext, IUiNodeX node, T value) : base(runtimeContext, node) => Value = value;

        public T Value { get; }
    }

    internal class ActivityResult
    {
        public ActivityResult(IRuntimeContext runtimeContext, IUiNodeX node)
        {
            RuntimeContext = runtimeContext;
            Node = node;
        }

        public IRuntimeContext RuntimeContext { get; }
        public IUiNodeX Node { get; }
    }
}
