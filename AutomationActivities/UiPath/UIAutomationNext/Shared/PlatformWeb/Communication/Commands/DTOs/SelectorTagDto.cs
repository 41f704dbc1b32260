/*
 * Copies one selector tag view model into a serialisable object, converting each of its attributes
 * through SelectorAttributeDto.FromSelectorAttribute.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;

internal class SelectorTagDto
{
    public string Identifier { get; init; }
    public string Tag { get; init; }
    public string QueryFriendlyName { get; init; }
    public string LiveFriendlyName { get; init; }
    public bool IsInSelector { get; init; }
    public bool IsWindowSelector { get; init; }
    public bool HasChanges { get; init; }
    public bool IsMatch { get; init; }
    public bool IsLive { get; init; }
    public SelectorAttributeDto[] Attributes { get; init; }

    /// <summary>
    /// The tag and its Attributes collection must be non-null, since LINQ Select throws on a null
    /// source. An empty collection gives an empty array.
    /// </summary>
    public static SelectorTagDto FromSelectorTag(SelectorTagViewModel tag)
    {
        return new()
        {
            Identifier = tag.Identifier,
            Tag = tag.Type,
            QueryFriendlyName = tag.QueryFriendlyName,
            LiveFriendlyName = tag.LiveFriendlyName,
            IsInSelector = tag.IsInSelector,
            Attributes = tag.Attributes.Select(SelectorAttributeDto.FromSelectorAttribute).ToArray(),
            IsWindowSelector = tag.IsWindowSelector,
            HasChanges = tag.HasChanges,
            IsMatch = tag.IsMatch,
            IsLive = tag.IsLive
        };
    }
}
