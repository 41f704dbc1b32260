/*
 * Describes one browser tab by title, domain and an optional UI node, which is left out of JSON
 * serialization. The id comes from the caller, else from the node, else a new GUID. Equality and
 * hashing use only that id, so two instances with the same id count as the same tab.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal class BrowserTabInfo
{
    public BrowserTabInfo(string title, string domain, IUiNodeX? node = null, string? id = null)
    {
        Title = title;
        Domain = domain;
        Node = node;
        var guid = id ?? node?.GetId();
        // A null or whitespace id from both sources gets a random GUID, so tabs built without a
        // usable id do not match each other.
        Id = string.IsNullOrWhiteSpace(guid)
            ? Guid.NewGuid().ToString()
            : guid;
    }

    public string Id { get; }

    public string Title { get; }

    public string Domain { get; }

    [JsonIgnore]
    public IUiNodeX? Node { get; set; }

    protected bool Equals(BrowserTabInfo? other)
    {
        return Id == other?.Id;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return Equals(obj as BrowserTabInfo);
    }

    public override int GetHashCode() => (Id?.GetHashCode()) ?? 0;

    public override string ToString() => Title;
}
