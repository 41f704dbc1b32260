/*
 * Raw element tied to a UI tree node, adding attributes, value, field state, and group, date,
 * click and button data. Its anchors live in a private list. The main anchor is the first one
 * flagged IsMainAnchor, and AddMainAnchor keeps that flag on the newest main anchor. Node and
 * framework references are left out of JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal class RawUiNodeElement : RawElement, IRawUiNodeElement
{
    private List<AutoAnchorDescriptor> _anchors = new List<AutoAnchorDescriptor>();

    [JsonIgnore]
    public IUiNodeX FormRootNode { get; set; }

    [JsonIgnore]
    public IUiNodeX Node { get; set; }

    [JsonIgnore]
    public IUiNodeX ContextNode { get; set; }

    public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

    public string Value { get; set; }

    public FieldState FieldState { get; set; }

    public IGroupInfo GroupInfo { get; set; }

    public bool IsGroupRefElement { get; set; }

    public IDateTimeInfo DateTimeInfo { get; set; }

    public ClickPointInfo ClickPointInfo { get; set; }

    public IButtonInfo ButtonInfo { get; set; }

    public DOMFrameworkType FrameworkType { get; set; }

    public uint FrameworkVariant { get; set; }

    public int ReadingOrder { get; set; }

    public AutoAnchorDescriptor Anchor => Anchors?.FirstOrDefault(a => a.IsMainAnchor);

    [JsonIgnore]
    public IDOMFrameworkInfo FrameworkInfo { get; set; }

    [JsonIgnore]
    public IReadOnlyCollection<AutoAnchorDescriptor> Anchors
    {
        get => _anchors;
        // Copies the given collection into a new list, so later changes to the caller's collection
        // don't reach this element.
        set => _anchors = value.ToList();
    }

    [JsonIgnore]
    IRawElement IRawElementWithAnchor.Anchor
        => Anchor?.NodeAnchor;

    public void AddAttribute(string name, string value)
    {
        // Blank names or values are dropped, and a repeated name overwrites its earlier value.
        if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(value))
        {
            return;
        }

        Attributes[name] = value;
    }

    public void AddMainAnchor(AutoAnchorDescriptor mainAnchor)
    {
        // Clearing every existing flag first means Anchor returns the anchor just added.
        _anchors.ForEach(a => a.IsMainAnchor = false);
        mainAnchor.IsMainAnchor = true;
        _anchors.Add(mainAnchor);
    }

    public override string ToString()
        => $"ElementType=[{ElementType}], Anchor=[{Anchor?.ContentText}], Text=[{Text}], Area=[{Area}]";
}
