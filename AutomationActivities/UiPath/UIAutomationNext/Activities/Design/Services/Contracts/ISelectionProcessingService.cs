/*
 * Checks and adjustments used while processing a UI selection. These cover validity tests for
 * windows, regions and card elements, full-selector match tests against search results,
 * compatibility and visibility options per activity type, and updates to responsiveness, fuzzy
 * matches and context search steps. It also resolves the application descriptor and the targeting
 * method settings for a node and selector.
 */
using System.Drawing;
using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface ISelectionProcessingService : IService
{
    Task<bool> IsValidWindowAsync(IUiNodeX uiNode);
    Task<bool> IsValidRegionAsync(SelectionActivityType activityType, IUiNodeX uiNode, RectangleF region, IDescriptorElement application, ElementType elementType, ISelectionContext context);
    Task<bool> IsValidElementForCardAsync(IDescriptorElement parentApp, IUiNodeX node);
    /// <summary>
    /// These two synchronous checks compare one target with one search result. The next one
    /// inspects a sequence of step results instead.
    /// </summary>
    bool IsFullSelectorMismatch(ITargetAnchorable targetAnchorable, ISearchResult searchResult);
    bool IsFullSelectorMatchOnly(ITargetAnchorable targetAnchorable, ISearchResult searchResult);
    bool HasTargetFullSelectorMatch(IEnumerable<ITargetStepSearchResult> matches);
    Task<bool> IsTargetElementCompatibleAsync(SelectionActivityType activityType, ITargetDescriptorElement element);
    IEnumerable<NElementVisibility> GetVisibilityOptions(ITargetAnchorable targetAnchorable, SelectionActivityType activityType);
    void UpdateIsResponsive(ISelectionContext context, ISelectionChanges changes);
    /// <summary>
    /// Follows the Try pattern: the descriptor comes back through the out parameter, and the bool
    /// tells whether it was found.
    /// </summary>
    bool TryGetApplicationDescriptor(ISelectionContext context, ISelectionChanges existingChanges, out IApplicationDescriptorElement applicationDescriptor);
    Task<bool> UpdateFuzzyMatchesIfRequiredAsync(IDictionary<ITarget, IUiNodeX> targets, ISearchResult searchResult);
    void ApplyContextSearchSteps(ITarget element, ITargetingMethodSettings settings, SelectionActivityType activityType);
    Task<ITargetingMethodSettings> GetTargetingMethodSettingsAsync(IUiNodeX node, string selector);
    string GetProjectSettingsSection(string uiSystem);
}
