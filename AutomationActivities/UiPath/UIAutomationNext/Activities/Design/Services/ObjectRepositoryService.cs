using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The object repository of the project, as the designers keep applications, screens and
/// elements in it: an application is a root object with one version under it, its screens
/// stand under the version and the elements under their screen.
/// </summary>
internal class ObjectRepositoryService : IObjectRepositoryService
{
    internal const string AppType = "App";
    internal const string VersionType = "Version";
    internal const string ScreenType = "Screen";
    internal const string ElementType = "Element";
    internal const string FirstVersionName = "1.0.0";

    private readonly IStudioService _studioService;
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly IDomainParserService _domainParserService;
    private readonly ISelectorService _selectorService;
    private readonly IObjectRepositoryMatchingService _matchingService;
    private readonly ITaggedLogger _logger;
    private readonly Lazy<IDesignLibraryService> _library;

    /// <summary>
    /// The default library asks DesignerMetadataCore.ContractRetriever for each feature's contract;
    /// while no retriever is set, every feature gets null.
    /// </summary>
    public ObjectRepositoryService(IStudioService studioService, IArgumentStringViewService argumentStringViewService, IDomainParserService domainParserService,
        ISelectorService selectorService, IObjectRepositoryMatchingService matchingService, ITaggedLoggerFactory loggerFactory)
        : this(studioService, argumentStringViewService, domainParserService, selectorService, matchingService, loggerFactory,
            () => new DesignLibraryService(feature => DesignerMetadataCore.ContractRetriever?.Invoke(feature)))
    {
    }

    internal ObjectRepositoryService(IStudioService studioService, IArgumentStringViewService argumentStringViewService, IDomainParserService domainParserService,
        ISelectorService selectorService, IObjectRepositoryMatchingService matchingService, ITaggedLoggerFactory loggerFactory, Func<IDesignLibraryService> library)
    {
        _studioService = studioService;
        _argumentStringViewService = argumentStringViewService;
        _domainParserService = domainParserService;
        _selectorService = selectorService;
        _matchingService = matchingService;
        // Null when no factory is given; every log call goes through ?. so logging stays optional.
        _logger = loggerFactory?.Create<ObjectRepositoryService>();
        // Wrapping the factory defers building the library to the first call that uses it, so
        // constructing this service never runs the factory.
        _library = new Lazy<IDesignLibraryService>(library);
    }

    private IDesignLibraryService Library => _library.Value;

    public Task<ObjectWithContent<T>> GetAsync<T>(string reference, CancellationToken token) where T : IObjectReference
    {
        return Library.GetObjectAsync<T>(reference, token);
    }

    /// <summary>
    /// Saves the application as a new screen, under its application found by name or made anew.
    /// </summary>
    public async Task<ObjectRepositoryInfo> SaveAsync(TargetApp application, string displayName, CancellationToken token)
    {
        // Null when the application has no name or the repository cannot be written; then no
        // screen is made.
        var versionReference = await FindOrCreateAppAsync(application, GetAppName(application), token);
        if (versionReference == null)
        {
            return null;
        }

        // Read only to report the version's parent, the application; a version not found gives a
        // null application reference.
        var version = await Library.GetObjectAsync(versionReference, token);
        var content = ObjectRepositoryScreenData.FromTargetApp(application);
        var screen = await Library.CreateRawObject(ScreenType, null, displayName, versionReference, new IObjectReference[] { content }, token);
        return new ObjectRepositoryInfo(version?.ParentRef, versionReference, new ObjectWithScreenContent(screen, content, ToDesignTargetApp(content)));
    }

    public Task<string> FindOrCreateScreenAsync(ITargetAnchorable target, IVariablesProvider provider, CancellationToken token)
    {
        return FindOrCreateScreenAsync(target, provider, 0, token);
    }

    /// <summary>
    /// The screen of the target's application that matches its window, looked for at most the
    /// timeout in seconds (0 for no limit), or a new screen of that application.
    /// </summary>
    public async Task<string> FindOrCreateScreenAsync(ITargetAnchorable target, IVariablesProvider provider, double timeout, CancellationToken token)
    {
        // The scope selector argument, resolved with the caller's variables, wins; the literal
        // ScopeSelector is used when there is no argument or it resolves to null.
        var selector = (target?.ScopeSelectorArgument != null ? _argumentStringViewService?.ArgumentToStringViewResolved(target.ScopeSelectorArgument, provider) : null)
                       ?? target?.ScopeSelector;
        if (string.IsNullOrWhiteSpace(selector))
        {
            return null;
        }

        // Linked, so the timeout cancels only this search while the caller's token still cancels
        // both.
        using (var search = CancellationTokenSource.CreateLinkedTokenSource(token))
        {
            // Zero or a negative timeout sets no limit.
            if (timeout > 0)
            {
                search.CancelAfter(TimeSpan.FromSeconds(timeout));
            }

            try
            {
                var appName = _selectorService.GetAppName(selector, true);
                // Screens are first narrowed to those whose selector names the same application,
                // ignoring case, before the matching service compares windows.
                var screens = (await GetScreensAsync(s => string.Equals(_selectorService.GetAppName(GetSelector(s), true), appName, StringComparison.OrdinalIgnoreCase), search.Token))
                    .Select(s => new ObjectWithScreenContent(s.LibraryObject, s.Content, ToDesignTargetApp(s.Content)))
                    .ToList();
                var matches = await _matchingService.MatchScreensAsync(screens, selector, null, search.Token);
                // The first match in the matching service's order wins; no match falls through to
                // making a screen.
                if (matches?.FirstOrDefault() is { } match)
                {
                    return match.LibraryObject.Reference;
                }
            }
            catch (OperationCanceledException) when (!token.IsCancellationRequested)
            {
                // Only the search timeout lands here; a cancelled caller token propagates. Falling
                // through makes a new screen.
                _logger?.Warning?.Write($"No screen found in {timeout}s, a new one is made");
            }
        }

        // The new screen's application is built from the selector alone, its browser type and
        // title read from it.
        var application = new TargetApp
        {
            Selector = new InArgument<string>(selector),
            BrowserType = _selectorService.GetBrowserType(selector),
            Title = _selectorService.GetTitle(selector),
        };
        // Uses the caller's token, not the search one, so an expired search does not cut the
        // creation short.
        var info = await SaveAsync(application, GetAppName(application), token);
        return info?.ObjectWithContent?.LibraryObject?.Reference;
    }

    public Task<string> FindOrCreateAppAsync(TargetApp targetApp, string objectName, CancellationToken token)
    {
        return FindOrCreateAppAsync(targetApp, objectName, 0, token);
    }

    /// <summary>
    /// The version of the application named as the target app's application, or of a new
    /// application under the object name; null when the repository cannot be written.
    /// </summary>
    public async Task<string> FindOrCreateAppAsync(TargetApp targetApp, string objectName, double timeout, CancellationToken token)
    {
        // The target app's own name wins; the object name is used only when the target app gives
        // none.
        var appName = GetAppName(targetApp) ?? objectName;
        if (string.IsNullOrWhiteSpace(appName))
        {
            return null;
        }

        // Names compare ignoring case; with duplicates, the first application returned is used.
        var app = (await Library.GetAppsAsync(o => o.Type == AppType && string.Equals(o.Name, appName, StringComparison.OrdinalIgnoreCase), token)).FirstOrDefault();
        // The first version under it is returned; an application without one falls through to get
        // a new version.
        if (app != null && (await Library.GetChildren(app.Reference, token)).FirstOrDefault(o => o.Type == VersionType) is { } version)
        {
            return version.Reference;
        }

        // Checked after the lookup, so a read-only repository still returns existing versions and
        // only creation is refused.
        if (Library.IsReadOnly() || _studioService?.IsObjectRepositoryReadOnly == true)
        {
            return null;
        }

        // An existing application without a version is reused; only its version is created, named
        // 1.0.0.
        app ??= await Library.CreateRawObject(AppType, null, appName, null, Enumerable.Empty<IObjectReference>(), token);
        var created = await Library.CreateRawObject(VersionType, null, FirstVersionName, app.Reference, Enumerable.Empty<IObjectReference>(), token);
        return created?.Reference;
    }

    public async Task<ObjectWithTargetContent> SaveAsync(TargetAnchorable target, string parentReference, string displayName, CancellationToken token)
    {
        var content = ObjectRepositoryTargetData.FromTarget(target);
        // Without target data or a parent, nothing is created.
        if (content == null || parentReference == null)
        {
            return null;
        }

        var element = await Library.CreateElement(displayName, parentReference, new IObjectReference[] { content }, token);
        return element == null ? null : new ObjectWithTargetContent(element, content);
    }

    public Task DeleteAsync(string reference, CancellationToken token) => Library.DeleteObject(reference, token);

    public Task<LibraryObject> GetFirstParentAsync(LibraryObject fromObject, string parentType, CancellationToken token)
    {
        return Library.GetFirstParent(fromObject, parentType, token);
    }

    public async Task<ObjectWithScreenContent> GetParentScreenAsync(LibraryObject fromObject, CancellationToken token)
    {
        // A screen counts as its own parent screen.
        var screen = fromObject?.Type == ScreenType ? fromObject : await GetFirstParentAsync(fromObject, ScreenType, token);
        if (screen == null)
        {
            return null;
        }

        // Content that is not screen data gives null, as does no screen.
        var content = await Library.FromLibraryObject(screen, ObjectRepositoryScreenData.SerializationInfo, token) as ObjectRepositoryScreenData;
        return content == null ? null : new ObjectWithScreenContent(screen, content, ToDesignTargetApp(content));
    }

    public Task<IEnumerable<ObjectWithContent<ObjectRepositoryScreenData>>> GetScreensAsync(Func<ObjectRepositoryScreenData, bool> filter, CancellationToken token)
    {
        // A null filter keeps every screen, since null != false is true.
        return Library.GetScreensAsync<ObjectRepositoryScreenData>(o => o.Type == ScreenType, s => filter?.Invoke(s.Content) != false, token);
    }

    public async Task<IEnumerable<ObjectWithTargetContent>> GetTargetsAsync(Func<ObjectRepositoryTargetData, bool> filter, CancellationToken token)
    {
        var targets = await Library.GetObjectsAsync<ObjectRepositoryTargetData>(o => o.Type == ElementType, t => filter?.Invoke(t.Content) != false, token);
        // Built into a list so the results are wrapped once, not again on each enumeration.
        return targets.Select(t => new ObjectWithTargetContent(t.LibraryObject, t.Content)).ToList();
    }

    public async Task<string> GetAttribute<T>(string reference, string attribute, CancellationToken token) where T : IObjectReference
    {
        var found = await GetAsync<T>(reference, token);
        return found == null ? null : await GetAttribute(found.Content, attribute, token);
    }

    public Task<string> GetAttribute(IObjectReference objReference, string attribute, CancellationToken token)
    {
        return Library.GetAttribute(objReference, attribute, token);
    }

    public async Task<ObjectRepositoryDesignData> GetDesignData(ObjectRepositoryTargetData target, CancellationToken token = default)
    {
        // A null target or an empty reference returns null without a library call.
        if (string.IsNullOrEmpty(target?.Reference))
            return null;

        return (await GetAsync<ObjectRepositoryTargetData>(target.Reference, token))?.Content?.DesignData;
    }

    /// <summary>
    /// An application's name in the repository: the page's domain for a browser, else the name of
    /// the application its selector finds.
    /// </summary>
    internal string GetAppName(TargetApp application)
    {
        var url = _argumentStringViewService?.ArgumentToStringView(application?.Url);
        // A browser page is named by its URL; a browser without a URL, or any other application,
        // is named by its selector.
        if (application?.BrowserType is { } browser && browser != UiPath.UIAutomationNext.Enums.NBrowserType.None && !string.IsNullOrWhiteSpace(url))
        {
            // The whole URL is the name when no domain parser is set or it gives none.
            return _domainParserService?.GetRegistrableDomainOrLocalFile(url) ?? url;
        }

        var selector = _argumentStringViewService?.ArgumentToStringView(application?.Selector);
        // Null for a blank selector, which leaves the caller to use another name.
        return string.IsNullOrWhiteSpace(selector) ? null : _selectorService.GetAppName(selector, true);
    }

    private string GetSelector(ObjectRepositoryScreenData screen) => _argumentStringViewService?.ArgumentToStringView(screen?.TargetApp?.Selector);

    /// <summary>
    /// The arguments become their string views for the designers; the reference is the screen's,
    /// not the application's.
    /// </summary>
    private ITargetApp ToDesignTargetApp(ObjectRepositoryScreenData screen)
    {
        var app = screen?.TargetApp;
        return app == null ? null : new TargetAppModel
        {
            Selector = GetSelector(screen),
            Url = _argumentStringViewService?.ArgumentToStringView(app.Url),
            FilePath = _argumentStringViewService?.ArgumentToStringView(app.FilePath),
            Arguments = _argumentStringViewService?.ArgumentToStringView(app.Arguments),
            WorkingDirectory = _argumentStringViewService?.ArgumentToStringView(app.WorkingDirectory),
            Title = app.Title,
            Reference = screen.Reference,
            BrowserType = app.BrowserType,
        };
    }
}
