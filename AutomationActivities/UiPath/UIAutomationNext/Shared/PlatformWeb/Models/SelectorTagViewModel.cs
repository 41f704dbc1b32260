/*
 * Represents one tag of a selector in the advanced editor and owns its attribute view models,
 * keyed by name. Whether the tag is in the selector, and each attribute's state, are tracked
 * against baselines; ApplyChanges resets those baselines for the tag and all its attributes.
 * Update routes a request's attribute entries to the matching view models. GetText builds selector
 * text from the currently selected attributes and their match types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Requests;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

internal class SelectorTagViewModel : BaseViewModel
{
    private readonly Dictionary<string, SelectorAttributeViewModel> _attributes;

    private bool _isInSelectorInitial;
    private bool _isInSelector;

    /// <summary>
    /// Generated once per instance, not derived from the tag's contents.
    /// </summary>
    public string Identifier { get; } = Guid.NewGuid().ToString();

    public SelectorTagViewModel(
        IUiNodeX uiNodeX,
        string type,
        string tag,
        string queryFriendlyName,
        string liveFriendlyName,
        bool isWindowSelector,
        bool isInSelector,
        bool isMatch,
        bool isLive,
        IEnumerable<SelectorAttributeViewModel> attributes)
    {
        UiNodeX = uiNodeX;
        Type = type;
        Tag = tag;
        QueryFriendlyName = queryFriendlyName;
        LiveFriendlyName = liveFriendlyName;
        IsWindowSelector = isWindowSelector;
        IsInSelector = isInSelector;
        IsMatch = isMatch;
        IsLive = isLive;

        _isInSelectorInitial = IsInSelector;
        // ToDictionary throws if two attributes share a name, and lookups are case-sensitive
        // because no comparer is given.
        _attributes = attributes.ToDictionary(x => x.Name);
    }

    public bool IsMatch { get; set; }
    public IUiNodeX UiNodeX { get; }
    public string Type { get; }
    public string Tag { get; }
    public string QueryFriendlyName { get; }
    public string LiveFriendlyName { get; }

    public bool IsInSelector
    {
        get => _isInSelector;
        private set
        {
            if (!SetIfChanged(value, ref _isInSelector))
                return;

            // Leaving the selector deselects every attribute, whereas entering it leaves the
            // attributes as they are.
            if (!_isInSelector)
            {
                DeselectAllAttributes();
                OnPropertyChanged(nameof(HasChanges));
            }
        }
    }

    public bool IsWindowSelector { get; }
    public bool IsLive { get; }
    /// <summary>
    /// Builds a new array on each read; HasChanges and ApplyChanges each walk such a copy.
    /// </summary>
    public SelectorAttributeViewModel[] Attributes => _attributes.Values.ToArray();
    public bool HasSelectedStateChanged => _isInSelectorInitial != IsInSelector;
    public bool HasChanges => HasSelectedStateChanged || Attributes.Any(a => a.HasChanges);

    public void ApplyChanges()
    {
        _isInSelectorInitial = IsInSelector;
        Attributes.ForEach(a => a.ApplyChanges());
    }

    public void Update(UpdateSelectorTagRequest request)
    {
        if (request == null)
            return;

        var hasSelectedAttributes = request.Attributes.Any(a => a.IsSelected);
        // Evaluates as (!IsInSelector && hasSelectedAttributes) || request.IsInSelector. A tag
        // outside the selector is brought in when any requested attribute is selected, but a tag
        // already inside stays only if the request says so.
        IsInSelector = !IsInSelector && hasSelectedAttributes || request.IsInSelector;

        // When the tag ends up outside the selector, the request's attribute updates are dropped.
        if (!IsInSelector)
            return;

        foreach (var attribute in request.Attributes)
        {
            // Entries that name unknown attributes are skipped.
            if (_attributes.TryGetValue(attribute.Name, out var viewModel))
            {
                viewModel.Update(attribute);
            }
        }
    }

    public string GetText()
    {
        var tag = new SelectorTagModel(Tag);

        var selectedAttributes = _attributes.Values.Where(name => name.IsSelected);

        foreach (var selectedAttribute in selectedAttributes)
        {
            // Match types other than fuzzy and regex, including null, are written as plain
            // attributes, and a missing fuzzy level is written as 0.
            switch (selectedAttribute.MatchType)
            {
                case "fuzzy":
                    tag.AddFuzzyAttribute(selectedAttribute.Name, selectedAttribute.Value, selectedAttribute.FuzzyLevel.GetValueOrDefault());
                    break;
                case "regex":
                    tag.AddRegexAttribute(selectedAttribute.Name, selectedAttribute.Value);
                    break;
                default:
                    tag.AddAttribute(selectedAttribute.Name, selectedAttribute.Value);
                    break;
            }
        }

        // The text is a selector containing only this one tag.
        var selector = new SelectorModel(new[] { tag });
        return selector.AsText;
    }

    public void RemoveAttribute(string name)
    {
        _attributes.Remove(name);
    }

    public SelectorAttributeViewModel GetAttribute(string name)
    {
        return _attributes.TryGetValue(name, out var attribute) ? attribute : null;
    }

    public void AddAttribute(SelectorAttributeViewModel attribute)
    {
        // Adding replaces any existing attribute with the same name.
        _attributes[attribute.Name] = attribute;
    }

    private void DeselectAllAttributes()
    {
        _attributes.Values.ForEach(a => a.IsSelected = false);
    }
}
