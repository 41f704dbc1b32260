/*
 * Carries a partial update for one selector attribute: Name identifies the attribute, and each
 * Optional member left null is skipped when the update is applied.
 */
using UiPath.UIAutomationCore;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Requests;

internal record UpdateSelectorAttributeRequest
{
    public string Name { get; init; }
    public Optional<bool> IsSelected { get; init; }
    public Optional<string> Value { get; init; }
    public Optional<string> LiveValue { get; init; }
    public Optional<string> MatchType { get; init; }
    public Optional<double?> FuzzyLevel { get; init; }
}
