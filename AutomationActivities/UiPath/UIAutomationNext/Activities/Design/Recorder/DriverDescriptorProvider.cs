/*
 * Builds and maintains design-time descriptors for UI selection: it turns target applications into
 * application descriptor elements, warms computer-vision caches, runs advanced target analysis and
 * supplies highlight option buttons. Injected services do the driver, selector and analysis work,
 * while per-session state lives in the selection session data, the node cache and the view models
 * held here. Descriptor creation resolves a live application node, reads its area and windows, may
 * refresh session data, and only then builds the element. Several members, such as the editor view
 * model, interaction and helper view model, must be assigned before the methods that read them
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Themes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
	internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider, IDescriptorProviderCore, IDescriptorProvider, IHighlightOptionsConfiguration, IDescriptorLogger, IDescriptorProviderDesigner, IAdvancedAnalysisProvider, IService, IDisposable, IDescriptorResizeableElementProvider, IDescriptorMouseWheelAware
	{
		/// <summary>
		/// Shared by every instance; the constructor copies it into ComputerVisionStatus only when
		/// it has a value, so a null here leaves each new provider's status unknown.
		/// </summary>
		private static bool? s_isCVEnabled;

		private readonly IApplicationWindowCacheFactory _applicationWindowCacheFactory;

		private readonly IDriverAsyncService _driverService;

		private readonly IAutoAnchorService _autoAnchorService;

		private readonly ITargetFindService _targetFindService;

		private readonly IDriverApplicationService _driverApplicationService;

		private readonly ISelectorService _selectorService;

		private readonly ISelectionService _selectionService;

		private readonly ITargetValidationService _targetValidationService;

		private readonly INativeTextSelectionProvider _nativeTextSelectionProvider;

		private readonly IComputerVisionSelectionProvider _computerVisionSelectionProvider;

		private readonly ISemanticSelectionProvider _semanticSelectionProvider;

		private readonly IStudioService _studioService;

		private readonly ISearchService _searchService;

		private readonly ISelectionSessionData _selectionSessionData;

		private readonly IHighlightOptionButton _makeDynamicTargetButton;

		private readonly ITaggedLogger _logger;

		private readonly ISelectionProcessingService _selectionProcessingService;

		private readonly IDomainParserService _domainParserService;

		private readonly ISelectionScreenUIComponentFactory _componentFactory;

		private readonly IEnvironmentExecutionService _environmentExecutionService;

		private readonly IUIATelemetryService _telemetryService;

		private readonly IProjectSettingsService _projectSettingsService;

		private readonly ITargetingMethodsService _targetingMethodsService;

		private readonly ISemanticGroupHighlightService _semanticGroupHighlightService;

		private readonly ISelectionNodeFilteringService _nodeFilteringService;

		private readonly ISemanticActivityConsumptionService _consumptionService;

		private readonly IAdvancedAnalysisService _advancedAnalysisService;

		private readonly ITargetFindInferNodeService _targetFindInferNodeService;

		private readonly IOperationContextService _contextService;

		private readonly IScreenInfo[] _screenInfos;

		/// <summary>
		/// Maps targets to their indicated nodes; it starts empty for each provider instance.
		/// </summary>
		private readonly Dictionary<UiPath.UIAutomationNext.Contracts.ITarget, IUiNodeX> _targetIndicatedNodeCache;

		private ISelectionHelperViewModel _helperViewModel;

		/// <summary>
		/// Keyed by string; EnsureHelperInitializedAsync initializes the web view models among its
		/// values and ignores the rest.
		/// </summary>
		private readonly Dictionary<string, ISelectionWindowViewModel> _selectionWindowViewModels = new Dictionary<string, ISelectionWindowViewModel>();

		/// <summary>
		/// When set, the ActivityType setter pushes new activity types into it, and its presence
		/// makes IsRecorder false.
		/// </summary>
		private ITargetAnchorableEditorViewModel _selectionEditorViewModel;

		private IDriverActionPickerViewModel _actionPickerViewModel;

		private ISelectionInteraction _selectionInteraction;

		private ISelectionActions _selectionActions;

		private SelectionActivityType _activityType;

		private SelectionActivityType? _previousActivityType;

		private bool _disabledUnstableSelector;

		private TargetApplicationCache _lastApplication;

		private bool _doNotShowAgainVisibilityInteractiveFailed;

		private bool _preparingToTriggerComputerVision;

		private UiPath.Semantic.Activities.Models.IOperationScope _semanticOperationScope;

		private Task<SemanticRefreshResult> _semanticInitialCacheTask;

		/// <summary>
		/// Filled once in the constructor and not replaced afterwards.
		/// </summary>
		private readonly ISet<string> _sectionsWithDisabledSelector;

		public bool HasUnifiedSelector
		{
			get;
			set;
		}

		public SelectionActivityType ActivityType
		{
			get
			{
				return _activityType;
			}
			set
			{
				// Only a real change acts; the value is stored and passed to the editor before the
				// event fires, so handlers read the new type.
				if (_activityType != value)
				{
					_activityType = value;
					if (_selectionEditorViewModel != null)
					{
						_selectionEditorViewModel.SelectionActivityType = _activityType;
					}
					this.ActivityTypeChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public IVariablesProvider VariablesProvider
		{
			get;
			set;
		}

		public IDriverSelectionProvider SelectionProvider
		{
			get;
		}

		public IDriverSelectionValidationService ValidationService
		{
			get;
		}

		public IApplicationNameProvider ApplicationNameProvider
		{
			get;
		}

		public ISelectionValidation Validation
		{
			get;
			set;
		}

		/// <summary>
		/// Defaults to true, as do EnableApplicationWindows, EnableEdit, EnableElementEditor and
		/// IsWebViewAllowed; HasUnifiedSelector, InferActivityType and DisableTargetFind default to
		/// false.
		/// </summary>
		public bool IsValidationEnabled
		{
			get;
			set;
		} = true;


		public bool EnableApplicationWindows
		{
			get;
			set;
		} = true;


		/// <summary>
		/// Reads false while TargetingMethodSettings is null.
		/// </summary>
		public bool EnableAnchors => TargetingMethodSettings?.EnableAnchors ?? false;


		public bool EnableEdit
		{
			get;
			set;
		} = true;


		public bool InferActivityType
		{
			get;
			set;
		}

		public bool EnableElementEditor
		{
			get;
			set;
		} = true;


		public bool IsWebViewAllowed
		{
			get;
			set;
		} = true;


		public bool DisableTargetFind
		{
			get;
			set;
		}

		public IFeaturesService FeaturesService
		{
			get;
		}

		public CollectApplicationDataMode CollectApplicationDataMode
		{
			get;
			set;
		}

		public ISelectionSessionData SelectionSessionData => _selectionSessionData;

		/// <summary>
		/// Has no backing field here; reads and writes go to the session data object created in the
		/// constructor.
		/// </summary>
		public bool IsSemanticSelection
		{
			get
			{
				return _selectionSessionData.IsSemanticSelection;
			}
			set
			{
				_selectionSessionData.IsSemanticSelection = value;
			}
		}

		public IWingmanSessionData WingmanSessionData
		{
			get;
			set;
		}

		public IObjectRepositoryProvider ObjectRepositoryProvider
		{
			get;
			set;
		}

		public ITargetingMethodSettings TargetingMethodSettings { get; private set; }

		public IObjectEditorViewModel ObjectDetailsViewModel
		{
			get;
			set;
		}

		public IIdleSelectionOptionsConfiguration IdleConfiguration { get; set; }

		/// <summary>
		/// True only when both the selection editor and the object details view model are null; for
		/// example, an object details view model alone with no editor gives false.
		/// </summary>
		private bool IsRecorder
		{
			get
			{
				if (_selectionEditorViewModel == null)
				{
					return ObjectDetailsViewModel == null;
				}
				return false;
			}
		}

		/// <summary>
		/// Null means the computer-vision status is not known yet.
		/// </summary>
		public bool? ComputerVisionStatus { get; set; }

		public event EventHandler ActivityTypeChanged;
		public event EventHandler<ComputerVisionRefreshEventArgs> CvStatusChanged;


		public DriverDescriptorProvider(
			IDriverSelectionProvider selectionProvider,
			IDriverAsyncService driverService,
			IApplicationWindowCacheFactory applicationWindowCacheFactory,
			IAutoAnchorService autoAnchorService,
			ISelectionService selectionService,
			ITargetFindService targetFindService,
			IDriverApplicationService driverApplicationService,
			IDriverSelectionValidationService driverSelectionValidationService,
			IApplicationNameProvider applicationNameProvider,
			ISelectorService selectorService,
			ITargetValidationService targetValidationService,
			INativeTextSelectionProvider nativeTextSelectionProvider,
			IComputerVisionSelectionProvider computerVisionSelectionProvider,
			ISemanticSelectionProvider semanticSelectionProvider,
			IStudioService studioService,
			IDomainParserService domainParserService,
			ITaggedLoggerFactory factory,
			ISelectionProcessingService selectionProcessingService,
			ISelectionScreenUIComponentFactory componentFactory,
			IValueConverterProvider valueConverterProvider,
			IUIATelemetryService telemetryService,
			IScreenProvider screenProvider,
			IEnvironmentExecutionService environmentExecutionService,
			IProjectSettingsService projectSettingsService,
			ITargetingMethodsService targetingMethodsService,
			IFeaturesService featuresService,
			ISemanticGroupHighlightService semanticGroupHighlightService,
			ISearchService searchService,
			ISelectionNodeFilteringService nodeFilteringService,
			ISemanticActivityConsumptionService consumptionService,
			IAdvancedAnalysisService advancedAnalysisService,
			ITargetFindInferNodeService targetFindInferNodeService,
			IOperationContextService contextService
		)
		{
			// Only these first five dependencies are checked for null; the rest are stored as
			// given, and screenProvider is dereferenced directly below.
			SelectionProvider = selectionProvider ?? throw new ArgumentNullException("selectionProvider");
			_driverService = driverService ?? throw new ArgumentNullException("driverService");
			_autoAnchorService = autoAnchorService ?? throw new ArgumentNullException("autoAnchorService");
			_targetFindService = targetFindService ?? throw new ArgumentNullException("targetFindService");
			_driverApplicationService = driverApplicationService ?? throw new ArgumentNullException("driverApplicationService");
			ValidationService = driverSelectionValidationService;
			ApplicationNameProvider = applicationNameProvider;
			_applicationWindowCacheFactory = applicationWindowCacheFactory;
			_selectionService = selectionService;
			_selectorService = selectorService;
			_targetValidationService = targetValidationService;
			_nativeTextSelectionProvider = nativeTextSelectionProvider;
			_computerVisionSelectionProvider = computerVisionSelectionProvider;
			_semanticSelectionProvider = semanticSelectionProvider;
			_studioService = studioService;
			_domainParserService = domainParserService;
			_selectionProcessingService = selectionProcessingService;
			_componentFactory = componentFactory;
			_environmentExecutionService = environmentExecutionService;
			_telemetryService = telemetryService;
			_projectSettingsService = projectSettingsService;
			_targetingMethodsService = targetingMethodsService;
			_semanticGroupHighlightService = semanticGroupHighlightService;
			_searchService = searchService;
			_nodeFilteringService = nodeFilteringService;
			_consumptionService = consumptionService;
			_advancedAnalysisService = advancedAnalysisService;
			_targetFindInferNodeService = targetFindInferNodeService;
			_contextService = contextService;
			FeaturesService = featuresService;
			// Screen information is captured once here and not re-read if screens change later.
			_screenInfos = screenProvider.GetScreenInfos();
			_targetIndicatedNodeCache = new Dictionary<UiPath.UIAutomationNext.Contracts.ITarget, IUiNodeX>();
			// The logger is requested with the "Selection" tag and written by reference; later
			// writes go through Verbose?. so a null level writes nothing.
			factory.TryCreate("Selection", ref _logger);
			_selectionSessionData = new SelectionSessionData(selectionService, featuresService, factory);
			_makeDynamicTargetButton = new HighlightOptionButton
			{
				Command = new Command<IElementInfo>(delegate(IElementInfo elInfo)
				{
					// An element info that is null, or whose element is not a target descriptor
					// element, reaches the conversion as null.
					ConvertToTextChangesResilient(elInfo?.Element as ITargetDescriptorElement);
				}),
				Icon = new HighlightOptionButtonIcon(IconKeys.IconDynamicTarget, valueConverterProvider.GetResourceToImageConverter(), 14, 14),
				Id = "HOptionDynamicTarget",
				Tooltip = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ConvertToDynamicTextTarget
			};
			if (s_isCVEnabled.HasValue)
			{
				ComputerVisionStatus = s_isCVEnabled;
			}
			_sectionsWithDisabledSelector = GetSectionsWithDisabledSelectors();
		}

		public IEnumerable<IHighlightOptionButton> GetCustomButtons(IElementInfo elementInfo)
		{
			// Iterator method, so these checks run only when the result is enumerated; recorder
			// sessions and full-selector-only activity types get no custom buttons.
			if (IsRecorder || ActivityType.IsFullSelectorOnly())
			{
				yield break;
			}
			if (elementInfo.Type == ElementType.Control)
			{
				ITargetDescriptorElement targetDescriptorElement = elementInfo.Element as ITargetDescriptorElement;
				// The dynamic-target button is offered only for control elements whose target type
				// is Text.
				if (targetDescriptorElement != null && targetDescriptorElement.Element?.TargetType == UiPath.UIAutomationNext.Enums.TargetType.Text)
				{
					yield return _makeDynamicTargetButton;
				}
			}
		}

		public bool CanExecute(HighlightOptionType option, IElementInfo elementInfo)
		{
			// Only AddAnchor is gated; all other options return true.
			if (option == HighlightOptionType.AddAnchor && !IsAddAnchorAllowed(elementInfo))
			{
				ISelectionInteraction selectionInteraction = _selectionInteraction;
				string anchorsNotAvailableError = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AnchorsNotAvailableError;
				// The message is shown without awaiting, so CanExecute returns at once and the
				// caller blocks the option through the false result.
				TaskExtensions.DoNotAwait(selectionInteraction.ShowMessageAsync(anchorsNotAvailableError, MessageLevel.Information));
				return false;
			}
			return true;
		}

		public async Task SetFocusToNode(ITargetApp targetApp, IUiNodeX uiNodeX)
		{
			IUiNodeX refNode = uiNodeX;
			// With foreground checks on and the node minimized, the top-most window is brought
			// into view instead, falling back to the first non-minimized window.
			if (targetApp.EnableForegroundChecks && await _driverService.IsMinimizedAsync(uiNodeX))
			{
				IApplicationWindows designTimeApplicationWindows = await _driverApplicationService.GetDesignTimeApplicationWindows(uiNodeX, CancellationToken.None);
				refNode = designTimeApplicationWindows.TopMost?.NodeX?.UiNodeX ?? designTimeApplicationWindows.Windows.FirstOrDefault((IApplicationWindow w) => !w.IsMinimized)?.NodeX?.UiNodeX;
			}
			// If the minimized case finds no usable window, refNode is null and nothing is brought
			// into view.
			if (refNode != null)
			{
				await _driverService.BringIntoViewAsync(refNode);
			}
		}

		/// <summary>
		/// Asks for computer-vision results of the top-most window and then of each window of every
		/// application descriptor whose project settings enable it, using
		/// CvRefreshType.DoNotCheckCache and the generic activity type; windows are processed one
		/// after another.
		/// </summary>
		public async Task EnsureAllComputerVisionCache(CancellationToken token)
		{
			// Nothing runs until selection actions exist, although the applications are read from
			// the selection interaction.
			if (_selectionActions != null)
			{
				IEnumerable<IDescriptorElement> applications = _selectionInteraction.GetApplications();
				foreach (IDescriptorElement application in applications)
				{
					IApplicationDescriptorElement appDescriptor = application as IApplicationDescriptorElement;
					if (appDescriptor != null && IsCvEnabledInProjectSettings(appDescriptor))
					{
						IApplicationCache applicationCache = await SelectionSessionData.GetOrAddApplicationCacheAsync(appDescriptor.ApplicationWindows.TopMost?.NodeX?.UiNodeX);
						if (applicationCache != null)
						{
							await applicationCache.GetComputerVisionResultAsync(CvRefreshType.DoNotCheckCache, SelectionActivityType.Generic, token);
						}
						foreach (IApplicationWindow window in appDescriptor.ApplicationWindows.Windows)
						{
							applicationCache = await SelectionSessionData.GetOrAddApplicationCacheAsync(window.NodeX?.UiNodeX);
							if (applicationCache != null)
							{
								await applicationCache.GetComputerVisionResultAsync(CvRefreshType.DoNotCheckCache, SelectionActivityType.Generic, token);
							}
						}
					}
				}
			}
		}

		public async Task EnsureHelperInitializedAsync()
		{
			// The helper is initialized only when it is a web helper and the interaction requires
			// one; its simulate mode is updated after that initialization.
			if (_helperViewModel is IWebSelectionHelperViewModel webHelper && _selectionInteraction.IsHelperRequired())
			{
				await webHelper.EnsureHelperControlInitializedAsync(SelectionScreenType.Default, VariablesProvider.GetSelectableVariables());
				await UpdateHelperSimulateModeAsync();
			}
			// Runs whether or not the helper branch ran; web view windows initialize concurrently
			// and other windows contribute completed tasks, so a single failing window faults the
			// combined task.
			await Task.WhenAll(_selectionWindowViewModels.Select((KeyValuePair<string, ISelectionWindowViewModel> entry) => (entry.Value is IWebViewSelectionWindowViewModel webModel) ? webModel.EnsureControlInitializedAsync(VariablesProvider) : Task.CompletedTask));
		}

		public Task UpdateHelperSimulateModeAsync()
		{
			return UpdateHelperSimulateModeInternalAsync();
		}

		public Task<IApplicationCache> GetApplicationCacheAsync(ITargetDescriptorElement targetDescriptorElement, CancellationToken token)
		{
			return GetApplicationCacheByTargetDescriptor(targetDescriptorElement, token);
		}

		public async Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(IApplicationCache applicationCache, UiPath.UIAutomationNext.Contracts.ITarget target, TargetSearchSteps step, GetTextMethod defaultTextMethod, CancellationToken token)
		{
			// A missing cache is reported as an error result, not as an exception.
			if (applicationCache == null)
			{
				return AdvancedAnalysisResult.FromErrorMessage(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.UnableToFindTargetApplication);
			}
			// Only the strict and fuzzy selector steps are supported; the default text method is
			// passed only for the fuzzy request, and any other step faults the returned task with
			// ArgumentOutOfRangeException.
			return step switch
			{
				TargetSearchSteps.StrictSelector => await _advancedAnalysisService.GetAdvancedAnalysisAsync(AdvancedAnalysisRequest.CreateStrictSelectorRequest(applicationCache, target), token),
				TargetSearchSteps.FuzzySelector => await _advancedAnalysisService.GetAdvancedAnalysisAsync(AdvancedAnalysisRequest.CreateFuzzySelectorRequest(applicationCache, target, defaultTextMethod), token),
				_ => throw new ArgumentOutOfRangeException("step", step, null),
			};
		}

		public async Task<AdvancedAnalysisResult> RefreshAdvancedAnalysisAsync(IAdvancedAnalysisSearchCache searchCache, IUiNodeElementMatch referenceElement, CancellationToken token)
		{
			// Null arguments come back as failed results wrapping ArgumentNullException instead of
			// being thrown.
			if (searchCache == null)
			{
				return AdvancedAnalysisResult.FromException(new ArgumentNullException("searchCache"));
			}
			if (referenceElement == null)
			{
				return AdvancedAnalysisResult.FromException(new ArgumentNullException("referenceElement"));
			}
			return await _advancedAnalysisService.RefreshAdvancedAnalysisAsync(RefreshAdvancedAnalysisRequest.Create(searchCache, referenceElement), token);
		}

		public Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(ITargetApp targetApp, bool refreshSessionData, CancellationToken token)
		{
			// true maps to Clear and false to None.
			return GetApplicationDescriptorAsync(targetApp, refreshSessionData ? UiPath.UIAutomationNext.Activities.Design.Enums.RefreshSessionDataOptions.Clear : UiPath.UIAutomationNext.Activities.Design.Enums.RefreshSessionDataOptions.None, token);
		}

		public async Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(ITargetApp targetApp, UiPath.UIAutomationNext.Activities.Design.Enums.RefreshSessionDataOptions options, CancellationToken token)
		{
			// Each failed step (no live node, no application info, empty area) logs a verbose
			// message and returns null, so callers must handle a null descriptor.
			IUiNodeX liveApp = await GetLiveApplicationNode(targetApp, token);
			if (liveApp == null)
			{
				_logger.Verbose?.Write("Live app is null");
				return null;
			}
			ApplicationInfo applicationInfo = await GetApplicationInfo(targetApp, liveApp, token);
			if (applicationInfo == null)
			{
				_logger.Verbose?.Write("App info is null");
				return null;
			}
			if (applicationInfo.Area.IsEmpty)
			{
				_logger.Verbose?.Write("App area is empty");
				return null;
			}
			// Session data is refreshed only for a nonzero options value, and the computer-vision
			// cache refresh is bypassed there.
			if (options != 0)
			{
				await RefreshApplicationSessionData(liveApp, null, bypassCvCacheRefresh: true, options, token);
			}
			// The element combines the live node with the area and windows read above.
			return new ApplicationDescriptorElement(targetApp)
			{
				NodeX = liveApp,
				CombinedArea = applicationInfo.Area,
				ApplicationWindows = applicationInfo.Windows
			};
		}

		public Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(IApplicationDescriptorElement element, CancellationToken token)
		{
			// Runs on the thread pool and, unlike the overload taking a target app, logs nothing
			// on failure and always refreshes session data.
			return Task.Run<IApplicationDescriptorElement>(async delegate
			{
				ITargetApp targetApp = element.Application;
				IUiNodeX liveApp = null;
				// The element's existing node is reused only if it is valid both before and after
				// being brought to the foreground with the 2000 value; otherwise a live node is
				// looked up again.
				if (element.NodeX != null && (await _driverService.IsValidAsync(element.NodeX)))
				{
					await _driverService.ToForegroundSafeAsync(element.NodeX, 2000, token);
					if (await _driverService.IsValidAsync(element.NodeX))
					{
						liveApp = element.NodeX;
					}
				}
				if (liveApp == null)
				{
					liveApp = await GetLiveApplicationNode(targetApp, token);
				}
				if (liveApp == null)
				{
					return null;
				}
				ApplicationInfo appInfo = (await GetApplicationInfo(targetApp, liveApp, token));
				// A missing application info and an empty area both give null, so no descriptor is
				// built for an application without area.
				if (appInfo == null || appInfo.Area.IsEmpty)
				{
					return null;
				}
				await RefreshApplicationSessionData(liveApp, null, bypassCvCacheRefresh: true, token);
				return new ApplicationDescriptorElement(targetApp)
				{
					NodeX = liveApp,
					CombinedArea = appInfo.Area,
					ApplicationWindows = appInfo.Windows
				};
			}, token);
		}
	}
}
