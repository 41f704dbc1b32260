/*
 * Reads fields from a step action's raw JSON action object: prompt, label, a two-number position,
 * a scroll direction and a result. A missing or wrong-shaped part yields null. Conversion errors
 * are traced at error level and also give null, except in GetResult, which falls back to the raw
 * result string.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

using Newtonsoft.Json.Linq;

using UiPath.Semantic.Activities.Contracts.Wingman;

namespace UiPath.Semantic.Activities.Contracts.Extensions;

[ComVisible(false)]
internal static class StepActionExtensions
{
    public static string? GetPrompt(this PromptToActivitiesResult.StepAction action)
    {
        return action.RawAction?.Action?["prompt"]?.Value<string>();
    }

    public static string? GetLabel(this PromptToActivitiesResult.StepAction action)
    {
        return action.RawAction?.Action?["label"]?.Value<string>();
    }

    public static PointF? GetCoordinates(this PromptToActivitiesResult.StepAction action)
    {
        // The position must be an array of exactly two entries under parameters. For example,
        // [120.5, 40] becomes PointF(120.5, 40).
        if (action.RawAction?.Action?["parameters"] is not JObject parameters ||
            parameters["position"] is not JArray positionArray || positionArray.Count != 2)
            return default;
        try
        {
            // An entry that cannot convert to float throws here and is caught below.
            var coordinates = positionArray.Values<float>().ToList();
            return new(coordinates[0], coordinates[1]);
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
        }

        return default;
    }

    public static object? GetScrollDirection(this PromptToActivitiesResult.StepAction action)
    {
        if (action.RawAction?.Action?["parameters"] is not JObject parameters)
            return null;

        try
        {
            // The string comes back typed as object. A token that cannot convert to a string, such
            // as a nested object, throws and is traced.
            return parameters["direction"]?.Value<string>();
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
        }
        
        return null;
    }

    public static string? GetResult(this PromptToActivitiesResult.StepAction action)
    {
        var result = action.RawAction?.Action?["result"]?.Value<string>();
        
        // Null, empty or whitespace results are returned unchanged, without parsing.
        if (string.IsNullOrWhiteSpace(result))
            return result;
        
        try
        {
            // The result {"task_result":"done"} gives "done". Plain text such as "done" fails to
            // parse and is returned as it is.
            var json = JObject.Parse(result);
            var res = json["task_result"]?.ToString();
            if (!string.IsNullOrWhiteSpace(res))
                return res;
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
        }

        return result;
    }
}
