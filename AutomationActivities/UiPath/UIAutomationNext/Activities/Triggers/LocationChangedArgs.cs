/*
 * Turns the four edges of a moved element into a Rectangle.
 */
using System.Drawing;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class LocationChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("left")]
    private int Left { get; set; }

    [JsonProperty("top")]
    private int Top { get; set; }

    [JsonProperty("right")]
    private int Right { get; set; }

    [JsonProperty("bottom")]
    private int Bottom { get; set; }

    /// <summary>
    /// FromLTRB takes width and height as edge differences: left 10, top 20, right 110, bottom 70
    /// give a 100 by 50 rectangle at 10,20.
    /// </summary>
    public Rectangle Location => Rectangle.FromLTRB(Left, Top, Right, Bottom);

    public override string ToString() => $"Location: {Location}";
}
