/*
 * Wraps an object repository service with two in-memory caches, one for screens and one for
 * targets, keyed by the application name that the selector service extracts from a selector. The
 * save and add methods append each newly stored object to the cache list for its application.
 * Delete removes objects by reference from the screen lists first and checks the target lists only
 * when no screen matched. On a cache miss, the find methods fill the entry by filtering the
 * repository for objects of the same application (case-insensitive), pass the cached list to the
 * matching service and turn an empty result into null. When more than one candidate is offered,
 * the picker shows a topmost window, pauses an interactive selection and waits for the user's
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Windows;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class ObjectRepositoryProvider : IObjectRepositoryProvider, IService
{
	private readonly IObjectRepositoryService _service;

	private readonly IObjectRepositoryMatchingService _matchingService;

	private readonly ISelectorService _selectorService;

	private readonly IScreenshotService _screenshotService;

	private readonly IWin32Service _win32Service;

	/// <summary>
	/// Screens grouped by application name as returned by TryGetApp. A key's list is created either
	/// by the first repository lookup for that app or by a save or add for it.
	/// </summary>
	private readonly Dictionary<string, List<ObjectWithScreenContent>> _screensCache;

	/// <summary>
	/// Targets grouped by application name. Keys come from the selector's app in FindTargetsAsync,
	/// or from the cache key of the owning screen in SaveAsync.
	/// </summary>
	private readonly Dictionary<string, List<ObjectWithTargetContent>> _targetsCache;

	/// <summary>
	/// While false, both find methods return null before touching the caches or the repository.
	/// </summary>
	public bool IsEnabled { get; set; }

	public IVariablesProvider VariablesProvider { get; set; }

	public ObjectRepositoryProvider(IObjectRepositoryService service, IObjectRepositoryMatchingService matchingService, ISelectorService selectorService, IScreenshotService screenshotService, IWin32Service win32Service)
	{
		_service = service;
		_matchingService = matchingService;
		_selectorService = selectorService;
		_screenshotService = screenshotService;
		_win32Service = win32Service;
		_screensCache = new Dictionary<string, List<ObjectWithScreenContent>>();
		_targetsCache = new Dictionary<string, List<ObjectWithTargetContent>>();
	}

	/// <summary>
	/// Saves a target under a parent reference and caches it under whichever application already
	/// holds a cached screen with that same reference.
	/// </summary>
	public async Task<IObjectReference> SaveAsync(TargetAnchorable target, string parentReference, string displayName, CancellationToken token)
	{
		ObjectWithTargetContent objectWithTargetContent = await _service.SaveAsync(target, parentReference, displayName, token);
		if (objectWithTargetContent == null)
		{
			return null;
		}
		// When no cached screen has this reference, FirstOrDefault yields a default pair, so app
		// is null and the target is saved but not cached.
		string app = _screensCache.FirstOrDefault((KeyValuePair<string, List<ObjectWithScreenContent>> kv) => kv.Value.Any((ObjectWithScreenContent screen) => screen.LibraryObject.Reference == parentReference)).Key;
		List<ObjectWithTargetContent> targets = null;
		// When the key is found, TryGetValue supplies the existing list. When the key is blank,
		// targets stays null and the Add below does nothing.
		if (!string.IsNullOrWhiteSpace(app) && !_targetsCache.TryGetValue(app, out targets))
		{
			targets = new List<ObjectWithTargetContent>();
			_targetsCache[app] = targets;
		}
		targets?.Add(objectWithTargetContent);
		// Returns the saved content, not the wrapper that was added to the cache.
		return objectWithTargetContent.Content;
	}

	/// <summary>
	/// The selector is not sent to the repository; it only chooses the cache key.
	/// </summary>
	public async Task<ObjectRepositoryInfo> SaveAsync(TargetApp targetApp, string selector, string displayName, CancellationToken token)
	{
		ObjectRepositoryInfo objectRepositoryInfo = await _service.SaveAsync(targetApp, displayName, token);
		if (objectRepositoryInfo == null)
		{
			return null;
		}
		// The repository save has already happened, so an unrecognized selector only skips caching
		// and still returns the saved info.
		if (!_selectorService.TryGetApp(selector, out var app))
		{
			return objectRepositoryInfo;
		}
		if (!_screensCache.TryGetValue(app, out var screens))
		{
			screens = new List<ObjectWithScreenContent>();
			_screensCache[app] = screens;
		}
		screens?.Add(objectRepositoryInfo.ObjectWithContent);
		return objectRepositoryInfo;
	}

	public async Task DeleteAsync(string reference, CancellationToken token)
	{
		await _service.DeleteAsync(reference, token);
		// Set from inside the predicate. For example, deleting a screen's reference sets it, so
		// the target lists are never scanned; deleting a target's reference finds nothing in the
		// screen lists and then scans every target list.
		bool removed = false;
		_screensCache.Values.ForEach(delegate(List<ObjectWithScreenContent> v)
		{
			v.RemoveWhere((ObjectWithScreenContent s) => (s.LibraryObject.Reference == reference) ? (removed = true) : false);
		});
		if (!removed)
		{
			_targetsCache.Values.ForEach(delegate(List<ObjectWithTargetContent> v)
			{
				v.RemoveWhere((ObjectWithTargetContent t) => t.LibraryObject.Reference == reference);
			});
		}
	}

	public async Task<ObjectWithScreenContent> GetScreenAsync(string reference, CancellationToken token)
	{
		ObjectWithContent<ObjectRepositoryScreenData> objectWithContent = await _service.GetAsync<ObjectRepositoryScreenData>(reference, token);
		if (objectWithContent != null)
		{
			// Unlike the cache-filling paths, this keeps the repository's own resolved content.
			return new ObjectWithScreenContent(objectWithContent.LibraryObject, objectWithContent.Content, objectWithContent.ResolvedContent);
		}
		return null;
	}

	public Task<ObjectWithScreenContent> GetParentScreenAsync(LibraryObject fromObject, CancellationToken token)
	{
		return _service.GetParentScreenAsync(fromObject, token);
	}

	public async Task<IReadOnlyCollection<ObjectWithScreenContent>> FindScreensAsync(string selector, IUiNodeX node, CancellationToken token)
	{
		if (!IsEnabled)
		{
			return null;
		}
		if (!_selectorService.TryGetApp(selector, out var app))
		{
			return null;
		}
		// Any existing entry counts as a hit, including one created by a save or AddToCacheAsync,
		// so the repository is not queried again for that app.
		if (!_screensCache.TryGetValue(app, out var screens))
		{
			List<ObjectWithContent<ObjectRepositoryScreenData>> list = (await _service.GetScreensAsync(delegate(ObjectRepositoryScreenData screenData)
			{
				ITargetApp targetApp = screenData.ToDesignTargetApp();
				string screenApp;
				return _selectorService.TryGetApp(targetApp?.Selector, out screenApp) && app.Equals(screenApp, StringComparison.OrdinalIgnoreCase);
			}, token)).ToList();
			// Checked before the cache is written, so a cancelled lookup stores no entry and the
			// next call queries again.
			if (token.IsCancellationRequested)
			{
				return null;
			}
			// The design target app is rebuilt from each screen's content rather than taken from
			// resolved content.
			screens = (from s in list
				select new ObjectWithScreenContent(s.LibraryObject, s.Content, s.Content.ToDesignTargetApp())).ToList();
			_screensCache[app] = screens;
		}
		IReadOnlyCollection<ObjectWithScreenContent> matches = await _matchingService.MatchScreensAsync(screens, selector, node, token);
		if (matches.IsNullOrEmpty())
		{
			return null;
		}
		// Copies the matches into a new list; FindTargetsAsync returns its matches unchanged.
		return matches.ToList();
	}

	public async Task<IReadOnlyCollection<ObjectWithTargetContent>> FindTargetsAsync(string selector, ITargetDescriptorElement targetElement, IApplicationDescriptorElement application, CancellationToken token)
	{
		if (!IsEnabled)
		{
			return null;
		}
		if (!_selectorService.TryGetApp(selector, out var app))
		{
			return null;
		}
		if (!_targetsCache.TryGetValue(app, out var targets))
		{
			targets = (await _service.GetTargetsAsync(delegate(ObjectRepositoryTargetData targetData)
			{
				// Selectors are resolved on every candidate the filter sees, before its
				// ScopeSelector is read.
				targetData.ResolveSelectors();
				var targetAnchorable = targetData.TargetAnchorable;
				if (!_selectorService.TryGetApp(targetAnchorable.ScopeSelector, out var scopeApp) || !app.Equals(scopeApp, StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
				return true;
			}, token)).ToList();
			if (token.IsCancellationRequested)
			{
				return null;
			}
			_targetsCache[app] = targets;
		}
		IReadOnlyCollection<ObjectWithTargetContent> matches = await _matchingService.MatchTargetsAsync(targets, selector, targetElement, application, token);
		if (matches.IsNullOrEmpty())
		{
			return null;
		}
		return matches;
	}

	public async Task<ObjectWithContent> ShowObjectPickerAsync(IReadOnlyCollection<ObjectWithContent> objects, ISelectionInteraction selectionInteraction, CancellationToken token)
	{
		if (objects.IsNullOrEmpty())
		{
			return null;
		}
		// A single candidate is returned directly without showing any window.
		int count = objects.Count();
		if (count == 1)
		{
			return objects.First();
		}
		if (count > 1)
		{
			// Any open progress toast is closed before the picker appears.
			IProgressCallback currentProgressCallback = selectionInteraction.GetCurrentProgressCallback();
			if (currentProgressCallback != null)
			{
				await currentProgressCallback.CloseToastAsync();
			}
			IReadOnlyCollection<ObjectWithContentViewModel> objectPickerViewModels = await GetObjectPickerViewModels(objects, token);
			ObjectRepositoryActionControlViewModel controlViewModel = new ObjectRepositoryActionControlViewModel(objectPickerViewModels);
			ObjectSelectorControl content = new ObjectSelectorControl(controlViewModel, _win32Service);
			ObjectRepositoryElementWindowViewModel windowViewModel = new ObjectRepositoryElementWindowViewModel
			{
				Content = content
			};
			new ObjectRepositoryElementWindow(windowViewModel);
			WindowConfiguration windowConfiguration = new WindowConfiguration(windowViewModel)
			{
				PositionMode = WindowPositionMode.RelativeToApplication,
				Behaviours = (WindowBehaviours.Ignored | WindowBehaviours.Simulated | WindowBehaviours.Topmost)
			};
			selectionInteraction.ShowWindow(windowConfiguration);
			// Read once, so the Resume in the finally block pairs with the Pause here.
			bool isInteractive = selectionInteraction.IsInteractive;
			if (isInteractive)
			{
				selectionInteraction.Pause();
			}
			ObjectWithContent pickedTarget = null;
			try
			{
				// Only a confirmed action copies the selection; otherwise null is returned.
				bool wasPicked = await controlViewModel.WaitForActionAsync(token);
				if (wasPicked)
				{
					pickedTarget = controlViewModel.SelectedObject;
				}
				// Waits 200 ms after the choice while the window is still shown. Cancellation here
				// or during the wait throws, but the finally block still hides the window and
				// resumes the interaction.
				await Task.Delay(200, token);
			}
			finally
			{
				selectionInteraction.HideWindow(windowConfiguration);
				if (isInteractive)
				{
					selectionInteraction.Resume();
				}
			}
			return pickedTarget;
		}
		return null;
	}

	/// <summary>
	/// Places an existing screen from the repository into the cache for the selector's app. A blank
	/// reference or an unrecognized selector returns before the repository is queried.
	/// </summary>
	public async Task AddToCacheAsync(string selector, string reference, CancellationToken token)
	{
		if (string.IsNullOrWhiteSpace(reference))
		{
			return;
		}
		if (!_selectorService.TryGetApp(selector, out var application))
		{
			return;
		}
		ObjectWithContent<ObjectRepositoryScreenData> objectWithContent = await _service.GetAsync<ObjectRepositoryScreenData>(reference, token);
		if (objectWithContent != null)
		{
			if (!_screensCache.TryGetValue(application, out var screens))
			{
				screens = new List<ObjectWithScreenContent>();
				_screensCache[application] = screens;
			}
			// The screen is wrapped without resolved content, unlike GetScreenAsync.
			screens?.Add(new ObjectWithScreenContent(objectWithContent.LibraryObject, objectWithContent.Content));
		}
	}

	/// <summary>
	/// Builds one view model per object, in input order, making repository calls one after another
	/// for each object.
	/// </summary>
	private async Task<IReadOnlyCollection<ObjectWithContentViewModel>> GetObjectPickerViewModels(IReadOnlyCollection<ObjectWithContent> objects, CancellationToken token)
	{
		List<ObjectWithContentViewModel> result = new List<ObjectWithContentViewModel>();
		foreach (ObjectWithContent owc in objects)
		{
			ObjectWithContent<ObjectRepositoryScreenData> screenContent = null;
			// Only targets get screen data, taken from their nearest ancestor of kind Screen.
			// Screens and targets without such an ancestor pass null.
			if (owc is ObjectWithTargetContent)
			{
				LibraryObject screenObject = await _service.GetFirstParentAsync(owc.LibraryObject, "Screen", token);
				if (screenObject != null)
				{
					screenContent = await _service.GetAsync<ObjectRepositoryScreenData>(screenObject.Reference, token);
				}
			}
			// Every object gets the name of its nearest App ancestor, or null when there is none.
			LibraryObject appObject = await _service.GetFirstParentAsync(owc.LibraryObject, "App", token);
			result.Add(new ObjectWithContentViewModel(owc, screenContent, appObject?.Name, _screenshotService));
			screenContent = null;
		}
		return result;
	}
}
