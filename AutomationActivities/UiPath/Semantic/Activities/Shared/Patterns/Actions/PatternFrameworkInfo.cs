/*
 * Pairs an element id with its DOM framework information.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Shared.Patterns.Actions;

internal record PatternFrameworkInfo(string ElementId, IDOMFrameworkInfo FrameworkInfo);
