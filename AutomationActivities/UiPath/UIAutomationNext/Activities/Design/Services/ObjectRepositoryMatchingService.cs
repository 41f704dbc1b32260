using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Picks, among the object repository's screens and elements of an application, those that stand
/// for what the user indicated: a screen whose application selector finds the indicated window,
/// an element whose selector finds the indicated element in that window. Without a live node the
/// selectors are compared: the same application and a window title that the screen's title,
/// wildcards and all, matches.
/// </summary>
internal class ObjectRepositoryMatchingService : IObjectRepositoryMatchingService
{
    private readonly IDriverService _driverService;
    private readonly ISelectorService _selectorService;
    private readonly ITaggedLogger _logger;

    public ObjectRepositoryMatchingService(IDriverService driverService, ISelectorService selectorService, ITargetFindService targetFindService, ITaggedLoggerFactory loggerFactory)
    {
        _driverService = driverService;
        _selectorService = selectorService;
        _logger = loggerFactory?.Create<ObjectRepositoryMatchingService>();
    }

    public Task<IReadOnlyCollection<ObjectWithScreenContent>> MatchScreensAsync(IReadOnlyCollection<ObjectWithScreenContent> screens, string selector, IUiNodeX node, CancellationToken token)
    {
        IReadOnlyCollection<ObjectWithScreenContent> matches = (screens ?? Array.Empty<ObjectWithScreenContent>())
            .TakeWhile(_ => !token.IsCancellationRequested)
            .Where(screen => IsScreenMatch(screen.ResolvedContent as ITargetApp, selector, node))
            .ToList();
        return Task.FromResult(matches);
    }

    public Task<IReadOnlyCollection<ObjectWithTargetContent>> MatchTargetsAsync(IReadOnlyCollection<ObjectWithTargetContent> targets, string selector, ITargetDescriptorElement targetElement,
        IApplicationDescriptorElement application, CancellationToken token)
    {
        IReadOnlyCollection<ObjectWithTargetContent> matches = (targets ?? Array.Empty<ObjectWithTargetContent>())
            .TakeWhile(_ => !token.IsCancellationRequested)
            .Where(target => IsTargetMatch(target.Content?.TargetAnchorable, selector, targetElement, application))
            .ToList();
        return Task.FromResult(matches);
    }

    internal bool IsScreenMatch(ITargetApp screenApp, string selector, IUiNodeX node)
    {
        if (string.IsNullOrWhiteSpace(screenApp?.Selector))
        {
            return false;
        }

        if (node != null && _driverService != null)
        {
            return Safe(() => _driverService.MatchesSelector(node, screenApp.Selector));
        }

        return string.Equals(_selectorService.GetAppName(screenApp.Selector, true), _selectorService.GetAppName(selector, true), StringComparison.OrdinalIgnoreCase)
               && IsWildcardMatch(_selectorService.GetTitle(screenApp.Selector), _selectorService.GetTitle(selector));
    }

    internal bool IsTargetMatch(ITarget target, string selector, ITargetDescriptorElement targetElement, IApplicationDescriptorElement application)
    {
        if (target == null || string.IsNullOrWhiteSpace(target.PartialSelector))
        {
            return false;
        }

        if (targetElement?.NodeX != null && application?.NodeX != null && _driverService != null)
        {
            return Safe(() => _driverService.FindFirstDescendant(application.NodeX, target.PartialSelector) is { } found
                              && _driverService.AreEqual(found, targetElement.NodeX));
        }

        return string.Equals(Normalize(target.FullSelector ?? target.PartialSelector), Normalize(selector), StringComparison.Ordinal);
    }

    /// <summary>
    /// A title pattern matches a title when they are equal, or when the pattern's * stands for any
    /// text and ? for one character; a pattern without a title matches any.
    /// </summary>
    internal static bool IsWildcardMatch(string pattern, string title) =>
        string.IsNullOrEmpty(pattern) || TextMatcher.IsWildcardMatch(pattern, title ?? string.Empty, true, false);

    private static string Normalize(string selector) => Regex.Replace(selector ?? string.Empty, @"\s+", string.Empty);

    private bool Safe(Func<bool> match)
    {
        try
        {
            return match();
        }
        catch (Exception e)
        {
            _logger?.Warning?.Write(e.Message);
            return false;
        }
    }
}
