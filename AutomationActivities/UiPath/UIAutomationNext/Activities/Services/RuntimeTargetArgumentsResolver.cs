using System.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

using IRuntimeTargetArgumentsResolver = UiPath.UIAutomationNext.Activities.Services.Contracts.IRuntimeTargetArgumentsResolver;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// Resolves all target arguments that are expressions to selectors, checks if they are valid, they are forwarded to engine or an exception is thrown.
/// </summary>
internal class RuntimeTargetArgumentsResolver : IRuntimeTargetArgumentsResolver
{
    private readonly IRuntimeBrowserService _runtimeBrowserService;
    private readonly ISelectorService _selectorService;
    private readonly IArgumentStringViewService _argumentStringViewService;

    public RuntimeTargetArgumentsResolver(
        IRuntimeBrowserService runtimeBrowserService,
        ISelectorService selectorService,
        IArgumentStringViewService argumentStringViewService
    )
    {
        _runtimeBrowserService = runtimeBrowserService;
        _selectorService = selectorService;
        _argumentStringViewService = argumentStringViewService;
    }

    /// <summary>
    /// Resolves arguments for <see cref="IArgumentTarget"/> set in <see cref="IArgumentTarget.FullSelectorArgument"/>
    /// and <see cref="IArgumentTarget.FuzzySelectorArgument"/> and checks if they are valid selector. 
    /// </summary>
    /// <param name="target">The target that should contain an argument.</param>
    /// <param name="context">The context in which the argument should be resolved.</param>
    /// <exception cref="InvalidSelectorException"></exception>
    public void ResolveArguments(IArgumentTarget target, IActivityContextWrapper context)
    {
        // Only anchorable targets carry a scope selector and anchors; other targets are left
        // untouched.
        if (target is not ITargetAnchorable anchorable)
        {
            return;
        }

        var resolver = new ActivityContextVariableResolver(context);
        // The scope selector is always resolved, whatever the search steps enable.
        anchorable.ScopeSelector = Resolve(anchorable.ScopeSelectorArgument, context, true, resolver, target, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyScopeSelector);

        // The browser service may replace the scope selector; the second out value is ignored.
        if (_runtimeBrowserService.TryUpdateIfRequired(context, anchorable.ScopeSelector, out var updatedSelector, out _))
            anchorable.ScopeSelector = updatedSelector;

        // Defaults to Interactive when no wait argument is set.
        anchorable.WaitForReady = anchorable.WaitForReadyArgument?.Get(context) ?? NWaitForReady.Interactive;
        ResolveArgumentsInternal(target, context, resolver);
        // Anchors share the same variable resolver, and only those that are argument targets are
        // resolved.
        anchorable.GetAnchors().OfType<IArgumentTarget>().ForEach(a => ResolveArgumentsInternal(a, context, resolver));
    }


    private void ResolveArgumentsInternal(IArgumentTarget target, IActivityContextWrapper context, ActivityContextVariableResolver resolver)
    {
        if (target is null)
        {
            return;
        }

        // A disabled search step keeps the raw argument value, even if it is not a valid selector.
        target.PartialSelector = Resolve(target.FullSelectorArgument, context, target.IsEnabled(TargetSearchSteps.PartialSelectorMatch), resolver, target, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyPartialSelector);
        target.FuzzyPartialSelector = Resolve(target.FuzzySelectorArgument, context, target.IsEnabled(TargetSearchSteps.FuzzySelectorMatch), resolver, target, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyFuzzySelector);
        target.NativeText = target.NativeTextArgument?.Get(context);
        target.CvText = target.CvTextArgument?.Get(context);
        // Semantic texts arrive as a JSON token and are converted to a string array, staying null
        // when absent.
        target.SemanticTexts = target.SemanticTextArgument?.Get(context)?.ToObject<string[]>();
    }

    private string Resolve(InArgument<string> arg, IActivityContextWrapper context, bool isEnabled, ActivityContextVariableResolver resolver, ITarget target, string selectorLabel)
    {
        // return early if the search steps is not enabled or the selector is a valid selector
        var selectorString = arg?.Get(context);
        // A disabled step or an already valid selector skips expression resolution.
        if (!isEnabled || _selectorService.TryCreate(selectorString, out _))
            return selectorString;

        // if the selector is not valid argument it could be a valid selector, so resolve it
        // this is a hack to make variable enclosed in {} work as both configuration value and selector
        var resolvedSelectorString = _argumentStringViewService.ArgumentToStringViewResolved(arg, resolver, new(true, string.Empty));

        // return early if the resolved selector is valid
        if (_selectorService.TryCreate(resolvedSelectorString, out _))
            return resolvedSelectorString;

        // The error names the target itself, or the anchor by its 1-based position, e.g. index 0
        // reports as "Anchor 1".
        var info = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.Target;
        // An anchor's owner is a different target; the main target owns itself.
        if (target != target.OwnerTarget)
        {
            var index = target.OwnerTarget.GetAnchorIndex(target);

            info = $"{UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.Anchor} {index + 1}";
        }

        // Thrown only when the step is enabled and both the raw and resolved strings fail to
        // parse.
        throw new InvalidSelectorException($"{info}.{selectorLabel}");
    }
}
