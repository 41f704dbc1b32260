/*
 * Turns a native monitor event into typed trigger args: the JSON event data is deserialized into
 * the requested type, and element-based args also get the trigger's selector, the node or its
 * data, and the selector's position in a list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UiPath.Platform.Triggers;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.UIAutomationNext.Activities.Triggers;

internal static class MonitorNativeEventArgsExtensions
{
    public static T GetTriggerArguments<T>(this MonitorNativeEventArgs args, IEnumerable<string> selectors = null) where T : TriggerArgs
    {
        var triggerArguments = JsonConvert.DeserializeObject<T>(args.EventData);
        if (triggerArguments is UiElementTriggerArgs elementArgs)
        {
            elementArgs.Selector = args.TriggerData?.Selector;
            // Serialized node data, when present, wins over the live node; only one of the two is
            // set on the args.
            if (!args.NodeData.IsNullOrEmpty())
            {
                elementArgs.NodeData = args.NodeData;
            }
            else
                elementArgs.Node = args.Node;

            // Records where the selector sits in the given list, as TryGetElementFirstIndex
            // reports it; with no list, an empty selector or no match, SelectorIndex is left as
            // deserialized.
            if (selectors != null
                && !string.IsNullOrEmpty(elementArgs.Selector)
                && selectors.TryGetElementFirstIndex(elementArgs.Selector, out var foundIndex)
                && triggerArguments is NativeTriggerBaseArgs baseArgs)
            {
                baseArgs.SelectorIndex = foundIndex;
            }
        }

        return triggerArguments;
    }
}
