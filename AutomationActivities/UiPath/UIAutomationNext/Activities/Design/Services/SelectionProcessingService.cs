using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The checks and settings that the selection applies to what the user indicates: whether a
/// window, a region or an element may be taken for the activity, how the found target compares
/// with its full selector, and which targeting methods the project settings turn on for the UI
/// system of the element. The targeting methods are kept per section of the project settings, one
/// section per kind of UI system (<see cref="TargetingSettingsType"/>), each method a key of its
/// section named after it.
/// </summary>
internal class SelectionProcessingService : ISelectionProcessingService
{
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ISelectionService _selectionService;
    private readonly IProjectSettingsService _projectSettingsService;
    private readonly ISelectorService _selectorService;
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly ITaggedLogger _logger;

    public SelectionProcessingService(IDriverAsyncService driverAsyncService, ISelectionService selectionService, IProjectSettingsService projectSettingsService,
        ISelectorService selectorService, IDriverApplicationService driverApplicationService, IStudioService studioService,
        IProjectSettingsTargetingMethodsService projectSettingsTargetingMethodsService, ITaggedLoggerFactory loggerFactory)
    {
        _driverAsyncService = driverAsyncService;
        _selectionService = selectionService;
        _projectSettingsService = projectSettingsService;
        _selectorService = selectorService;
        _driverApplicationService = driverApplicationService;
        _logger = loggerFactory?.Create<SelectionProcessingService>();
    }

    /// <summary>
    /// A window is shown as such while it is live, not minimized and a top-level window.
    /// </summary>
    public async Task<bool> IsValidWindowAsync(IUiNodeX uiNode)
    {
        if (uiNode == null || !await _driverAsyncService.IsValidAsync(uiNode) || await _driverAsyncService.IsMinimizedAsync(uiNode))
        {
            return false;
        }

        var topParent = await _driverAsyncService.GetTopParentAsync(uiNode);
        return topParent == null || await _driverAsyncService.AreEqualAsync(topParent, uiNode);
    }

    /// <summary>
    /// The region must lie in the application's area, or the element in another window of the
    /// same application, such as a menu or a dialog it opened.
    /// </summary>
    public async Task<bool> IsValidRegionAsync(SelectionActivityType activityType, IUiNodeX uiNode, RectangleF region, IDescriptorElement application, ElementType elementType, ISelectionContext context)
    {
        if (application == null || application.Contains(region))
        {
            return true;
        }

        if (uiNode == null || application is not IApplicationDescriptorElement app)
        {
            return false;
        }

        var window = await _driverAsyncService.GetTopParentAsync(uiNode) ?? uiNode;
        return await IsWindowOfApplicationAsync(app, window);
    }

    /// <summary>
    /// The element's window must be the card's window or, unless the card attaches to a single
    /// window, another window of its application.
    /// </summary>
    public async Task<bool> IsValidElementForCardAsync(IDescriptorElement parentApp, IUiNodeX node)
    {
        if (parentApp is not IApplicationDescriptorElement app || app.NodeX == null || node == null)
        {
            return true;
        }

        if (await _driverAsyncService.AreEqualAsync(app.NodeX, node))
        {
            return true;
        }

#pragma warning disable USO1000 // Use obsolete elements only if truly required
        if (app.Application?.AttachMode == NAppAttachMode.SingleWindow)
#pragma warning restore USO1000 // Use obsolete elements only if truly required
        {
            return false;
        }

        return await IsWindowOfApplicationAsync(app, node);
    }

    /// <summary>
    /// The target was found, but its full selector finds nothing or another element.
    /// </summary>
    public bool IsFullSelectorMismatch(ITargetAnchorable targetAnchorable, ISearchResult searchResult)
    {
        if (searchResult?.Target == null || !HasFullSelector(targetAnchorable))
        {
            return false;
        }

        return searchResult.FullSelectorMatch == null || !IsSameMatch(searchResult.FullSelectorMatch, searchResult.Target);
    }

    /// <summary>
    /// The target is found by its full selector and by none of its other search steps.
    /// </summary>
    public bool IsFullSelectorMatchOnly(ITargetAnchorable targetAnchorable, ISearchResult searchResult)
    {
        if (searchResult?.FullSelectorMatch == null || !HasFullSelector(targetAnchorable))
        {
            return false;
        }

        return !(searchResult.SearchStepMatches ?? Array.Empty<UiPath.Shared.Anchor2.ElementMatches.TargetElementMatch<ITarget, TargetSearchSteps>>())
            .Any(m => m.ElementMatch != null && m.SearchStep != TargetSearchSteps.Selector && m.Target?.Guid == targetAnchorable.Guid);
    }

    /// <summary>
    /// Some match of the target itself, not of an anchor, comes from its full selector.
    /// </summary>
    public bool HasTargetFullSelectorMatch(IEnumerable<ITargetStepSearchResult> matches)
        => matches?.Any(m => m.Step == TargetSearchSteps.Selector && m.Target != null && !m.Target.IsAnchor() && m.Matches?.Count > 0) == true;

    /// <summary>
    /// The activities that the element supports include the activity; an activity that is not
    /// chosen yet takes any element.
    /// </summary>
    public async Task<bool> IsTargetElementCompatibleAsync(SelectionActivityType activityType, ITargetDescriptorElement element)
    {
        if (element == null || activityType is SelectionActivityType.None or SelectionActivityType.Uninitialized or SelectionActivityType.Undefined)
        {
            return true;
        }

        var supported = await _selectionService.GetSupportedActivityTypesAsync(element);
        return supported == null || supported.Contains(activityType);
    }

    /// <summary>
    /// An activity that finds its element by the full selector alone has that one option; the
    /// others offer the range from none to visible, and keep the target's own choice when it lies
    /// outside it.
    /// </summary>
    public IEnumerable<NElementVisibility> GetVisibilityOptions(ITargetAnchorable targetAnchorable, SelectionActivityType activityType)
    {
        if (activityType.IsFullSelectorOnly())
        {
            return new[] { NElementVisibility.FullSelectorOnly };
        }

        var options = new List<NElementVisibility> { NElementVisibility.None, NElementVisibility.Interactive, NElementVisibility.Visible };
        if (targetAnchorable != null && !options.Contains(targetAnchorable.Visibility) && targetAnchorable.Visibility != NElementVisibility.FullSelectorOnly)
        {
            options.Add(targetAnchorable.Visibility);
        }

        return options;
    }

    /// <summary>
    /// A target indicated again in the same application keeps the responsive flag of the target it
    /// replaces.
    /// </summary>
    public void UpdateIsResponsive(ISelectionContext context, ISelectionChanges changes)
    {
        if (context?.Elements == null || changes == null)
        {
            return;
        }

        foreach (var changed in (changes.Added ?? Array.Empty<IElementInfo>()).Concat(changes.Updated ?? Array.Empty<IElementInfo>()))
        {
            if (changed.Type != ElementType.Target || (changed.Element as ITargetDescriptorElement)?.Element is not ITargetAnchorable target || target.IsResponsive)
            {
                continue;
            }

            target.IsResponsive = context.Elements.Any(e => e != changed && e.Type == ElementType.Target && e.Application == changed.Application
                && (e.Element as ITargetDescriptorElement)?.Element is ITargetAnchorable { IsResponsive: true });
        }
    }

    /// <summary>
    /// The application of the target that the changes bring, else of the one in the selection,
    /// else the selection's only application.
    /// </summary>
    public bool TryGetApplicationDescriptor(ISelectionContext context, ISelectionChanges existingChanges, out IApplicationDescriptorElement applicationDescriptor)
    {
        var elements = (existingChanges?.Added ?? Array.Empty<IElementInfo>())
            .Concat(existingChanges?.Updated ?? Array.Empty<IElementInfo>())
            .Concat(context?.Elements ?? Array.Empty<IElementInfo>());

        applicationDescriptor = elements.Where(e => e.Type == ElementType.Target).Select(e => e.Application).OfType<IApplicationDescriptorElement>().FirstOrDefault();
        if (applicationDescriptor == null && context?.Applications?.Count == 1)
        {
            applicationDescriptor = context.Applications.First() as IApplicationDescriptorElement;
        }

        return applicationDescriptor != null;
    }

    /// <summary>
    /// Where a fuzzy selector finds the indicated node with a score below its accuracy, the
    /// accuracy goes down to that score, so that the fuzzy selector finds the node it was made for.
    /// </summary>
    public async Task<bool> UpdateFuzzyMatchesIfRequiredAsync(IDictionary<ITarget, IUiNodeX> targets, ISearchResult searchResult)
    {
        var updated = false;
        if (targets == null || searchResult?.SearchStepMatches == null)
        {
            return false;
        }

        foreach (var pair in targets.Where(p => p.Key != null && p.Value != null && p.Key.IsEnabled(TargetSearchSteps.FuzzySelector)))
        {
            foreach (var match in searchResult.SearchStepMatches.Where(m => m.SearchStep == TargetSearchSteps.FuzzySelector && m.Target?.Guid == pair.Key.Guid))
            {
                if (match.Score >= pair.Key.FuzzyAccuracy || match.ElementMatch is not IUiNodeElementMatch { Node: { } node }
                    || !await _driverAsyncService.AreEqualAsync(node, pair.Value))
                {
                    continue;
                }

                _logger?.Debug?.Write($"Fuzzy accuracy of {pair.Key.GetDebugName()} lowered from {pair.Key.FuzzyAccuracy} to {match.Score}");
                pair.Key.FuzzyAccuracy = Math.Floor(match.Score * 100) / 100;
                updated = true;
            }
        }

        return updated;
    }

    /// <summary>
    /// Turns off, on the element and its anchors, the search steps that the project settings turn
    /// off, and the image search where the activity takes no image.
    /// </summary>
    public void ApplyContextSearchSteps(ITarget element, ITargetingMethodSettings settings, SelectionActivityType activityType)
    {
        if (element == null || settings == null)
        {
            return;
        }

        foreach (var target in new[] { element }.Concat(element.GetAnchors() ?? Enumerable.Empty<ITarget>()))
        {
            if (!settings.EnableSelector || (settings.IgnoreSelectorsWithIdx && HasIndex(target.FullSelector)))
            {
                target.Disable(TargetSearchSteps.Selector);
            }

            if (!settings.EnableFuzzySelector)
            {
                target.Disable(TargetSearchSteps.FuzzySelector);
            }

            if (!settings.EnableImage || !TargetSearchStepHelper.IsImageSupported(target.IsAnchor() ? SelectionActivityType.UnKnown : activityType))
            {
                target.Disable(TargetSearchSteps.Image);
            }

            if (!settings.EnableComputerVision)
            {
                target.Disable(TargetSearchSteps.ComputerVision);
            }
        }
    }

    /// <summary>
    /// The settings of the section of the node's UI system; without a node, of the UI system that
    /// the selector's last tag names. Null when neither tells it.
    /// </summary>
    public async Task<ITargetingMethodSettings> GetTargetingMethodSettingsAsync(IUiNodeX node, string selector)
    {
        string uiSystem = null;
        if (node != null)
        {
            uiSystem = await _driverAsyncService.GetSubsystemAsync(node);
        }

        if (string.IsNullOrEmpty(uiSystem) && !string.IsNullOrWhiteSpace(selector) && _selectorService.TryCreate(selector, out var model) && model.Tags.Count > 0)
        {
            uiSystem = model.Tags.Last().Tag;
        }

        if (string.IsNullOrEmpty(uiSystem))
        {
            _logger?.Warning?.Write("No UI system for the targeting method settings");
            return null;
        }

        var section = GetProjectSettingsSection(uiSystem);
        return new TargetingMethodSettings
        {
            EnableSelector = Get(section, nameof(TargetingMethodSettings.EnableSelector), true),
            EnableFuzzySelector = Get(section, nameof(TargetingMethodSettings.EnableFuzzySelector), true),
            EnableImage = Get(section, nameof(TargetingMethodSettings.EnableImage), true),
            EnableComputerVision = Get(section, nameof(TargetingMethodSettings.EnableComputerVision), false),
            IgnoreSelectorsWithIdx = Get(section, nameof(TargetingMethodSettings.IgnoreSelectorsWithIdx), false),
            EnableAnchors = Get(section, nameof(TargetingMethodSettings.EnableAnchors), true),
            InteractionMode = _projectSettingsService.TryGetValue<NInteractionMode>(Property.Get(section, nameof(TargetingMethodSettings.InteractionMode)), out var mode) ? mode : null,
            ProjectSettingsSection = section
        };
    }

    /// <summary>
    /// Web pages, Java and SAP have sections of their own; every other UI system is the desktop's.
    /// </summary>
    public string GetProjectSettingsSection(string uiSystem)
    {
        if (UiSubsystem.IsWeb(uiSystem))
        {
            return nameof(TargetingSettingsType.Web);
        }

        if (string.Equals(uiSystem, UiSubsystem.Java, StringComparison.OrdinalIgnoreCase))
        {
            return nameof(TargetingSettingsType.Java);
        }

        if (string.Equals(uiSystem, UiSubsystem.Sap, StringComparison.OrdinalIgnoreCase))
        {
            return nameof(TargetingSettingsType.Sap);
        }

        return nameof(TargetingSettingsType.Desktop);
    }

    private bool Get(string section, string name, bool defaultValue)
        => _projectSettingsService.TryGetValue<bool>(Property.Get(section, name), out var value) ? value : defaultValue;

    private bool HasIndex(string selector)
        => !string.IsNullOrWhiteSpace(selector) && _selectorService.TryCreate(selector, out var model)
            && model.Tags.Any(t => t.Contains(UiNodeAttribute.Index.AttributeName));

    private static bool HasFullSelector(ITargetAnchorable target)
        => target != null && target.IsEnabled(TargetSearchSteps.Selector) && !string.IsNullOrWhiteSpace(target.PartialSelector);

    private static bool IsSameMatch(ISearchTargetResult first, ISearchTargetResult second)
        => first.ElementMatch != null && second.ElementMatch != null && first.ElementMatch.Region == second.ElementMatch.Region;

    private async Task<bool> IsWindowOfApplicationAsync(IApplicationDescriptorElement app, IUiNodeX window)
    {
        var windows = app.ApplicationWindows ?? (app.NodeX == null ? null : await _driverApplicationService.GetDesignTimeApplicationWindows(app.NodeX, default));
        foreach (var candidate in windows?.Windows ?? Enumerable.Empty<IApplicationWindow>())
        {
            if (candidate?.NodeX?.UiNodeX != null && await _driverAsyncService.AreEqualAsync(candidate.NodeX.UiNodeX, window))
            {
                return true;
            }
        }

        return false;
    }
}
