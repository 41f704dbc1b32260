/*
 * Lets runtime activities show interactive prompts to the user through a UI automation client, and
 * drives a Clipboard AI connector for open and paste operations. Initialize must run first: it
 * records the project folder, target framework, ask-at-runtime setting and job initiator, and
 * creates the unconfigured client and connector. IsAvailable gates every public operation on that
 * state. The UI client is configured once, on first use, under a lock. The connector is
 * (re)initialized under a semaphore whenever it is not initialized or the environment culture has
 * changed. Reply callbacks are stored per request GUID, looked up when a reply arrives, and
 * dropped when the prompt ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Robot.Activities.Api;
using UiPath.Semantic.Activities.Contracts;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Activities.Services;
using UiPath.Explorer;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.API;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.API.Exceptions;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Telemetry;
using ProjectTargetFramework = UiPath.UIAutomationCore.ProjectTargetFramework;
using Language = UiPath.UIAutomationNext.API.Models.Language;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The instance passes itself as the second argument when the UI automation client is initialized,
/// so the client is given this object.
/// </summary>
internal class RuntimeUIAutomationClientService : IRuntimeUIAutomationClientService, IReplyServer, IClipboardAIRequestHandler
{
	private const string InitiatedByOrchestrator = "Orchestrator";

	private readonly IDriverLocatorService _driverLocatorService;

	private readonly IAccessProviderService _accessProviderService;

	private readonly IUIATelemetryService _telemetryService;

	private readonly IDriverService _driverService;

	private readonly ISAPIntegrationService _sapIntegrationService;

	private readonly IUpdateServiceClientInstallationIdService _installationIdService;

	private readonly IOperationContextService _contextService;

	private readonly ITaggedLoggerFactory _loggerFactory;

	private readonly ITaggedLogger _logger;

	/// <summary>
	/// Guards the one-time creation of _client in GetOrCreateClient.
	/// </summary>
	private readonly object _createClientLockObject;

	/// <summary>
	/// Single-slot semaphore that serializes stopping and initializing the connector; a semaphore
	/// is used because that work awaits, which a lock block cannot contain.
	/// </summary>
	private readonly SemaphoreSlim _createClipboardAIConnectorSemaphore;

	/// <summary>
	/// Created on the first connector request and reused for every later culture lookup.
	/// </summary>
	private readonly Lazy<LanguageResolver> _languageResolver = new Lazy<LanguageResolver>(() => new LanguageResolver());

	private string? _runtimeDesignLibDirectory;

	private string? _projectDirectory;

	private string? _initiatedBy;

	private bool _askAtRuntimeProjectSetting;

	/// <summary>
	/// Culture the connector was last initialized under; each connector request compares the
	/// environment culture to it to decide whether a restart is needed.
	/// </summary>
	private CultureInfo? _currentClipboardAICultureInfo;

	private ProjectTargetFramework _projectTargetFramework;

	/// <summary>
	/// Created in Initialize but configured only in CreateUIAutomationClient; that same object then
	/// becomes _client.
	/// </summary>
	private UIAutomationClient? _uninitializedUiaClient;

	/// <summary>
	/// Null until the first prompt; after that it is set once and reused.
	/// </summary>
	private IUIAutomationClient? _client;

	private IClipboardAIConnector? _clipboardAIConnector;

	/// <summary>
	/// Maps a request GUID to the callback that answers replies for that request; entries live only
	/// while their prompt is open.
	/// </summary>
	private readonly ConcurrentDictionary<string, Func<IReplyRequest, Task<object>>> _replyHandlers = new ConcurrentDictionary<string, Func<IReplyRequest, Task<object>>>();

	public bool IsInitialized { get; private set; }

	/// <summary>
	/// True only after Initialize, with a known design library folder and a framework other than
	/// Portable; public operations return null or a Failed response when it is false.
	/// </summary>
	public bool IsAvailable
	{
		get
		{
			if (IsInitialized && _runtimeDesignLibDirectory != null)
			{
				return _projectTargetFramework != ProjectTargetFramework.Portable;
			}
			return false;
		}
	}

	/// <summary>
	/// Also requires the ask-at-runtime setting and a job not started by Orchestrator. A null
	/// initiator passes the check, but "Orchestrator" with the setting on yields false.
	/// </summary>
	public bool IsIndicateAtRuntimeEnabled
	{
		get
		{
			if (IsAvailable && _askAtRuntimeProjectSetting)
			{
				return _initiatedBy != "Orchestrator";
			}
			return false;
		}
	}

	/// <summary>
	/// Routes the interface call to the private handler, which turns every failure into a null
	/// result.
	/// </summary>
	Task<IClipboardAIResponse?> IClipboardAIRequestHandler.ProcessRequestAsync(IClipboardAIRequestPayload request)
	{
		return ProcessClipboardAIRequestAsync(request);
	}

	public RuntimeUIAutomationClientService(IDriverLocatorService driverLocatorService, IAccessProviderService accessProviderService, IUIATelemetryService telemetryService, IDriverService driverService, ISAPIntegrationService sapIntegrationService, IUpdateServiceClientInstallationIdService installationIdService, IOperationContextService contextService, ITaggedLoggerFactory loggerFactory)
	{
		_driverLocatorService = driverLocatorService;
		_accessProviderService = accessProviderService;
		_telemetryService = telemetryService;
		_driverService = driverService;
		_sapIntegrationService = sapIntegrationService;
		_installationIdService = installationIdService;
		_contextService = contextService;
		_loggerFactory = loggerFactory;
		_logger = loggerFactory.Create<RuntimeUIAutomationClientService>();
		_createClientLockObject = new object();
		// One slot that starts free, so only one caller at a time can restart the connector.
		_createClipboardAIConnectorSemaphore = new SemaphoreSlim(1, 1);
	}

	/// <summary>
	/// Reads the job's project, the ask-at-runtime project setting and the folder of the runtime
	/// design library, which is the folder of this assembly.
	/// </summary>
	public void Initialize(IActivityContextWrapper activityContext)
	{
		// GetExtension may give null; InitializeProjectInformation then falls back to the working
		// directory and the process bitness.
		InitializeProjectInformation(activityContext.GetExtension<IExecutorRuntime>());
		_askAtRuntimeProjectSetting = activityContext.GetSettingOrDefault(PropertySettings.Property.AskAtRuntime.Key, PropertySettings.Property.AskAtRuntime.DefaultValue);
		// If this yields null, IsAvailable stays false even after Initialize.
		_runtimeDesignLibDirectory = Path.GetDirectoryName(typeof(RuntimeUIAutomationClientService).Assembly.Location);
		// The ??= operators keep the existing client and connector on repeated calls, so a second
		// Initialize only refreshes the project data and settings.
		_uninitializedUiaClient ??= new UIAutomationClient();
		_clipboardAIConnector ??= new ClipboardAIConnector();
		// Set after the fields above are filled, which opens the IsAvailable gate.
		IsInitialized = true;
	}

	/// <summary>
	/// Prompt for a failing target. It sends only the activity type and names; the display name
	/// falls back to ActivityName when no activity object is present.
	/// </summary>
	public async Task<AskAtRuntimeResponse?> IndicateAtRuntimeAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, Exception? triggerEx, CancellationToken token)
	{
		if (!IsAvailable)
		{
			return null;
		}
		AskAtRuntimeResponse askAtRuntimeResponse = await GetOrCreateClient().AskAtRuntimeAsync(new AskAtRuntimeRequest
		{
			ActivityType = runtimeContext.ActivityType,
			ActivityDisplayName = runtimeContext.Activity?.DisplayName ?? runtimeContext.ActivityName,
			ParentActivityDisplayName = runtimeContext.ApplicationRuntimeData?.DisplayName
		}, token);
		// Selector data is recorded only when the user chose UpdateSelector, and a null response
		// is counted as Skip.
		_telemetryService?.Track(new AskAtRuntimeEvent
		{
			Exception = triggerEx,
			ActivityType = runtimeContext.ActivityType.ToString(),
			IndicateData = ((askAtRuntimeResponse?.Option == AskAtRuntimeOption.UpdateSelector) ? askAtRuntimeResponse?.Target?.TelemetryData : null),
			TargetId = target.Guid,
			UserChoice = askAtRuntimeResponse?.Option ?? AskAtRuntimeOption.Skip
		});
		return askAtRuntimeResponse;
	}

	/// <summary>
	/// Richer prompt variant that also sends the design-time image, an optional inferred element,
	/// the report flag and the app position, and can route replies to a caller-supplied function.
	/// </summary>
	public async Task<AskAtRuntimeResponse?> IndicateAtRuntimeAsync(Services.Contracts.IndicateAtRuntimeRequest request, CancellationToken token)
	{
		if (!IsAvailable)
		{
			return null;
		}
		IUIAutomationClient orCreateClient = GetOrCreateClient();
		InferredTarget inferredTarget = request.InferredTarget;
		// Built only when the request carries an inferred target; otherwise the client receives no
		// inferred element.
		InferredElement inferredElement = (inferredTarget != null) ? new InferredElement
		{
			ApplicationImage = inferredTarget.Image,
			Rectangle = inferredTarget.Rectangle
		} : null;
		AskAtRuntimeRequest askAtRuntimeRequest = new AskAtRuntimeRequest
		{
			ActivityType = request.RuntimeContext.ActivityType,
			ActivityDisplayName = request.RuntimeContext.Activity?.DisplayName ?? request.RuntimeContext.ActivityName,
			ParentActivityDisplayName = request.RuntimeContext.ApplicationRuntimeData?.DisplayName,
			DesignTimeImage = request.DesignTimeImage,
			InferredElement = inferredElement,
			IsReportAvailable = request.IsReportAvailable,
			ActivitySystemType = request.ActivitySystemType,
			TargetAppPosition = request.TargetAppPosition
		};
		try
		{
			// Registering stamps a fresh GUID on the request before it is sent, so replies the
			// client routes back through ProcessReplyForRequest find this callback.
			if (request.ReplyProcessFunc != null)
			{
				RegisterReplyCallback(askAtRuntimeRequest, request.ReplyProcessFunc);
			}
			AskAtRuntimeResponse askAtRuntimeResponse = await orCreateClient.AskAtRuntimeAsync(askAtRuntimeRequest, token);
			_telemetryService?.Track(new AskAtRuntimeEvent
			{
				Exception = request.Exception,
				ActivityType = request.RuntimeContext.ActivityType.ToString(),
				IndicateData = ((askAtRuntimeResponse?.Option == AskAtRuntimeOption.UpdateSelector) ? askAtRuntimeResponse?.Target?.TelemetryData : null),
				TargetId = request.Target.Guid,
				UserChoice = askAtRuntimeResponse?.Option ?? AskAtRuntimeOption.Skip,
				HasAirRobotsSuggestion = (request.InferredTarget != null)
			});
			return askAtRuntimeResponse;
		}
		finally
		{
			// Removal sits in finally, so the callback is dropped even when AskAtRuntimeAsync
			// throws or is cancelled.
			if (request.ReplyProcessFunc != null)
			{
				_replyHandlers.TryRemove(askAtRuntimeRequest.Guid, out var _);
			}
		}
	}

	/// <summary>
	/// Prompt for an application card. Screenshots are off, IsBrowser is set when a browser type is
	/// present, and telemetry uses a fixed activity type with no target id.
	/// </summary>
	public async Task<AskAtRuntimeResponse?> IndicateAtRuntimeAsync(ITargetApp targetApp, string appCardDisplayName, Exception? triggerEx, CancellationToken token)
	{
		if (!IsAvailable)
		{
			return null;
		}
		AskAtRuntimeResponse askAtRuntimeResponse = await GetOrCreateClient().AskAtRuntimeAsync(new AskAtRuntimeRequest
		{
			ActivityType = SelectionActivityType.App,
			IsApplicationCard = true,
			IsBrowser = (targetApp.BrowserType != NBrowserType.None),
			IsScreenshotEnabled = false,
			ActivityDisplayName = appCardDisplayName
		}, token);
		_telemetryService?.Track(new AskAtRuntimeEvent
		{
			Exception = triggerEx,
			ActivityType = "NApplicationCard",
			IndicateData = ((askAtRuntimeResponse?.Option == AskAtRuntimeOption.UpdateSelector) ? askAtRuntimeResponse?.Target?.TelemetryData : null),
			UserChoice = (askAtRuntimeResponse?.Option ?? AskAtRuntimeOption.Skip)
		});
		return askAtRuntimeResponse;
	}

	public async Task<ShowMessageResponse?> ShowMessageAsync(ShowMessageRequest request, CancellationToken token)
	{
		if (!IsAvailable)
		{
			return null;
		}
		return await GetOrCreateClient().ShowMessageAsync(request, token);
	}

	/// <summary>
	/// Unknown GUIDs give null, for example a reply that arrives after its prompt finished and its
	/// callback was removed.
	/// </summary>
	public async Task<object?> ProcessReplyForRequest(IReplyRequest arg)
	{
		if (!_replyHandlers.TryGetValue(arg.Guid, out var replyFunc))
		{
			return null;
		}
		return await replyFunc(arg);
	}

	/// <summary>
	/// When the service is unavailable this returns a Failed response instead of throwing. A null
	/// request throws, but only after the availability check.
	/// </summary>
	public async Task<OpenResponse> OpenClipboardAIAsync(OpenRequest request, CancellationToken token)
	{
		if (!IsAvailable)
		{
			_logger.Error?.Write("RuntimeUIAutomationClientService service is not available.");
			return new OpenResponse
			{
				StatusCode = OpenOperationStatusCode.Failed,
				StatusMessage = UiPath_UIAutomationNext.OperationNotAvailable
			};
		}
		if (request == null)
		{
			throw new ArgumentNullException("request");
		}
		IPerformanceLogger logger = _logger.GetPerformanceLogger("OpenClipboardAIAsync");
		logger.StepStart("OpenClipboardAIAsync");
		try
		{
			// The UI flag reaches the connector only when this call initializes it; an already
			// running connector with an unchanged culture is returned as is.
			IClipboardAIConnector connector = await GetClipboardAIConnectorAsync(disableUI: false, token);
			// GetClipboardAIConnectorAsync returns null on cancellation instead of throwing; this
			// check turns that into an OperationCanceledException handled below.
			token.ThrowIfCancellationRequested();
			ClipboardAISourceData clipboardAISourceData = GetClipboardAISourceData(request.Source, request.SourceTitle, logger);
			OpenClipboardAIResponse openClipboardAIResponse = await connector.OpenAsync(new OpenClipboardAIRequest
			{
				Source = clipboardAISourceData,
				OCRProjectId = request.OCRProjectId
			}, token);
			token.ThrowIfCancellationRequested();
			// A null reply becomes an exception, so the catch below reports Failed with that
			// exception's message.
			if (openClipboardAIResponse == null)
			{
				throw new ClipboardAIResponseNotAvailableException();
			}
			logger.Debug?.Write($"Got response from connector for open operation. Status code: {openClipboardAIResponse.StatusCode}, Status message: {openClipboardAIResponse.StatusMessage}.");
			return new OpenResponse
			{
				StatusCode = openClipboardAIResponse.StatusCode,
				StatusMessage = openClipboardAIResponse.StatusMessage
			};
		}
		catch (ClipboardAIProcessNotStartedException ex)
		{
			// A connector process that did not start is reported as Failed with the generic
			// response-not-available message.
			logger.Error?.Write("[ClipboardAIProcessNotStartedException]: " + ex.Message + Environment.NewLine + ex.StackTrace);
			return new OpenResponse
			{
				StatusCode = OpenOperationStatusCode.Failed,
				StatusMessage = UiPath_UIAutomationNext.ResponseNotAvailable
			};
		}
		catch (ClipboardAIResponseNotAvailableException ex)
		{
			logger.Error?.Write("[ClipboardAIResponseNotAvailableException]: " + ex.Message + Environment.NewLine + ex.StackTrace);
			return new OpenResponse
			{
				StatusCode = OpenOperationStatusCode.Failed,
				StatusMessage = ex.Message
			};
		}
		catch (OperationCanceledException)
		{
			// Cancellation is reported as a Canceled status and is not rethrown to the caller.
			logger.Error?.Write("Open Clipboard AI operation was cancelled.");
			return new OpenResponse
			{
				StatusCode = OpenOperationStatusCode.Canceled,
				StatusMessage = UiPath_UIAutomationNext.OperationCanceled
			};
		}
		finally
		{
			// Runs on every path, including the returns from the catch blocks, so each StepStart
			// gets its StepEnd.
			logger.StepEnd("OpenClipboardAIAsync");
		}
	}

	/// <summary>
	/// Same flow as OpenClipboardAIAsync but with the connector UI disabled. Every failure response
	/// carries empty mappings and IsFullSchemaExecuted set to false.
	/// </summary>
	public async Task<PasteClipboardAISchemaResponse> PasteAsync(PasteSchemaRequest request, CancellationToken token)
	{
		if (!IsAvailable)
		{
			_logger.Error?.Write("RuntimeUIAutomationClientService service is not available.");
			return new PasteClipboardAISchemaResponse
			{
				IsFullSchemaExecuted = false,
				Mappings = Array.Empty<KeyValuePair<string, string>>(),
				StatusCode = PasteOperationStatusCode.Failed,
				StatusMessage = UiPath_UIAutomationNext.OperationNotAvailable
			};
		}
		if (request == null)
		{
			throw new ArgumentNullException("request");
		}
		IPerformanceLogger logger = _logger.GetPerformanceLogger("PasteAsync");
		logger.StepStart("PasteAsync");
		try
		{
			logger.Debug?.Write($"Requested paste with Clipboard AI. Row index: {request.RowIndex}, Mapper behavior: {request.MapperBehavior}.");
			IClipboardAIConnector connector = await GetClipboardAIConnectorAsync(disableUI: true, token);
			token.ThrowIfCancellationRequested();
			ClipboardAISourceData clipboardAISourceData = GetClipboardAISourceData(request.Source, request.SourceTitle, logger);
			// The target node is serialized by the driver service and sent with the source, the
			// row index and the mapper behavior.
			PasteClipboardAISchemaResponse pasteClipboardAISchemaResponse = await connector.PasteAsync(new PasteClipboardAISchemaRequest
			{
				NodeData = _driverService.SerializeNode(request.Node),
				Source = clipboardAISourceData,
				RowIndex = request.RowIndex,
				MapperBehavior = request.MapperBehavior
			}, token);
			token.ThrowIfCancellationRequested();
			if (pasteClipboardAISchemaResponse == null)
			{
				throw new ClipboardAIResponseNotAvailableException();
			}
			logger.Debug?.Write($"Got response from connector for paste operation. Status code: {pasteClipboardAISchemaResponse.StatusCode}, Status message: {pasteClipboardAISchemaResponse.StatusMessage}.");
			return pasteClipboardAISchemaResponse;
		}
		catch (ClipboardAIProcessNotStartedException ex)
		{
			logger.Error?.Write("[ClipboardAIProcessNotStartedException]: " + ex.Message + Environment.NewLine + ex.StackTrace);
			return new PasteClipboardAISchemaResponse
			{
				IsFullSchemaExecuted = false,
				Mappings = Array.Empty<KeyValuePair<string, string>>(),
				StatusCode = PasteOperationStatusCode.Failed,
				StatusMessage = UiPath_UIAutomationNext.ResponseNotAvailable
			};
		}
		catch (ClipboardAIResponseNotAvailableException ex)
		{
			logger.Error?.Write("[ClipboardAIResponseNotAvailableException]: " + ex.Message + Environment.NewLine + ex.StackTrace);
			return new PasteClipboardAISchemaResponse
			{
				IsFullSchemaExecuted = false,
				Mappings = Array.Empty<KeyValuePair<string, string>>(),
				StatusCode = PasteOperationStatusCode.Failed,
				StatusMessage = ex.Message
			};
		}
		catch (OperationCanceledException)
		{
			logger.Error?.Write("Paste operation was cancelled.");
			return new PasteClipboardAISchemaResponse
			{
				IsFullSchemaExecuted = false,
				Mappings = Array.Empty<KeyValuePair<string, string>>(),
				StatusCode = PasteOperationStatusCode.Cancelled,
				StatusMessage = UiPath_UIAutomationNext.OperationCanceled
			};
		}
		finally
		{
			logger.StepEnd("PasteAsync");
		}
	}

	/// <summary>
	/// Only access-token requests are handled. Any other payload throws, and like every other
	/// failure it is traced and returned as null.
	/// </summary>
	private async Task<IClipboardAIResponse?> ProcessClipboardAIRequestAsync(IClipboardAIRequestPayload request)
	{
		IClipboardAIResponse result;
		try
		{
			if (!(request is GetAccessTokenForClipboardAIRequest getAccessTokenForClipboardAIRequest))
			{
				throw new ArgumentOutOfRangeException("request", request, null);
			}
			result = await GetAccessTokenAsync(getAccessTokenForClipboardAIRequest.IsRefreshRequested);
		}
		catch (Exception e)
		{
			e.Trace(TraceEventType.Error);
			return null;
		}
		return result;
	}

	/// <summary>
	/// Overwrites the request's Guid with a new one, so the dictionary key and the sent request
	/// always match.
	/// </summary>
	private void RegisterReplyCallback(BaseRequestPayload askRequest, Func<IReplyRequest, Task<object>> requestReplyProcessFunc)
	{
		askRequest.Guid = Guid.NewGuid().ToString();
		_replyHandlers.TryAdd(askRequest.Guid, requestReplyProcessFunc);
	}

	/// <summary>
	/// Double-checked creation: the fast path skips the lock, and the re-check inside the lock
	/// means two concurrent first callers create only one client.
	/// </summary>
	private IUIAutomationClient GetOrCreateClient()
	{
		if (_client != null)
		{
			return _client;
		}
		lock (_createClientLockObject)
		{
			if (_client == null)
			{
				_client = CreateUIAutomationClient();
			}
		}
		return _client;
	}

	/// <summary>
	/// Requires Initialize to have run, which callers ensure through IsAvailable. Language and
	/// theme are fixed. Culture is taken from the calling thread at first use, so later culture
	/// changes do not reach the client.
	/// </summary>
	private IUIAutomationClient CreateUIAutomationClient()
	{
		UIAutomationClient uninitializedUiaClient = _uninitializedUiaClient;
		// Captured once, so the client keeps the operation context of the first prompt.
		OperationContext currentContext = _contextService.GetCurrentContext();
		UIAClientConfig config = new UIAClientConfig
		{
			Language = Language.English,
			Theme = UIAutomationNext.API.Models.Theme.Dark,
			ProjectDirectory = _projectDirectory,
			DriverInfo = _driverLocatorService.GetDriverRuntime(),
			RootDirectory = _runtimeDesignLibDirectory,
			CurrentCulture = Thread.CurrentThread.CurrentCulture,
			CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
			TargetFramework = _projectTargetFramework,
			EnableSapIntegration = _sapIntegrationService.IsEnabled,
			OperationContextParameters = new OperationContextParameters
			{
				Consumer = currentContext.Consumer,
				FolderId = currentContext.FolderId,
				InitiatedBy = currentContext.InitiatedBy,
				JobId = currentContext.JobId,
				ProcessName = currentContext.ProcessName,
				SessionId = currentContext.SessionId,
				TargetFramework = currentContext.TargetFramework
			}
		};
		uninitializedUiaClient.Initialize(config, this);
		return uninitializedUiaClient;
	}

	/// <summary>
	/// Reuses the connector when it is initialized and the environment culture is either unresolved
	/// or unchanged. For example, if it was started under en-US and the environment now reports
	/// fr-FR, the connector is stopped, reinitialized and fr-FR is stored.
	/// </summary>
	private async Task<IClipboardAIConnector> GetClipboardAIConnectorAsync(bool disableUI, CancellationToken token)
	{
		// Read once before waiting, so a caller queued behind another restart still stops and
		// reinitializes the connector again.
		bool isInitialized = _clipboardAIConnector.IsInitialized;
		_languageResolver.Value.TryGetEnvironmentCultureInfo(out var cultureInfo);
		if (isInitialized)
		{
			bool cultureUnchanged = cultureInfo == null || cultureInfo.Equals(_currentClipboardAICultureInfo);
			if (cultureUnchanged)
			{
				return _clipboardAIConnector;
			}
		}
		bool acquired = false;
		try
		{
			await _createClipboardAIConnectorSemaphore.WaitAsync(token);
			acquired = true;
			// Rechecked after acquiring the slot, since the wait may have been long.
			token.ThrowIfCancellationRequested();
			if (isInitialized)
			{
				await _clipboardAIConnector.StopAsync(token);
				token.ThrowIfCancellationRequested();
			}
			await InitializeClipboardAIConnectorAsync(disableUI, token);
			_currentClipboardAICultureInfo = cultureInfo;
		}
		catch (OperationCanceledException)
		{
			// Cancellation yields null; callers detect it with their own
			// ThrowIfCancellationRequested.
			return null;
		}
		finally
		{
			// Released only if WaitAsync succeeded, because a cancelled wait never took the slot.
			if (acquired)
			{
				_createClipboardAIConnectorSemaphore.Release();
			}
		}
		return _clipboardAIConnector;
	}

	private async Task InitializeClipboardAIConnectorAsync(bool disableUI, CancellationToken token)
	{
		// Returns early when the connector is already initialized, so a second initializer does
		// nothing.
		if (_clipboardAIConnector.IsInitialized)
		{
			return;
		}
		// Three resource URLs and an access token are gathered first, and cancellation is checked
		// between the awaits.
		string orchestratorUrl = await _accessProviderService.GetResourceUrlAsync("Orchestrator");
		string semanticProxyUrl = await _accessProviderService.GetResourceUrlAsync("SemanticProxy");
		string autopilotStudioUrl = await _accessProviderService.GetResourceUrlAsync("autopilotstudio");
		token.ThrowIfCancellationRequested();
		string accessToken = await _accessProviderService.GetAiFabricAccessTokenAsync(false);
		token.ThrowIfCancellationRequested();
		InitializeClipboardAIProcessRequest request = new InitializeClipboardAIProcessRequest
		{
			RootDirectory = _runtimeDesignLibDirectory,
			Consumer = "Jarvis",
			OrchestratorUrl = orchestratorUrl,
			SemanticProxyUrl = semanticProxyUrl,
			AutopilotStudioUrl = autopilotStudioUrl,
			AccessToken = accessToken,
			IsUiDisabled = disableUI,
			SessionId = _contextService.GetCurrentContext().SessionId
		};
		_clipboardAIConnector.Initialize(request);
	}

	/// <summary>
	/// Copies the selector and text values into their argument fields, for the target and for each
	/// of its anchors; the scope selector is copied separately because FillArguments does not
	/// handle it.
	/// </summary>
	private static TargetAnchorableDto ToTargetDto(ITargetAnchorable targetAnchorable)
	{
		TargetAnchorableDto targetDto = TargetConverters.ToTargetDto(targetAnchorable, null);
		targetDto.ScopeSelectorArgument = targetDto.ScopeSelector;
		FillArguments(targetDto);
		targetDto.Anchors.ForEach(FillArguments);
		return targetDto;
	}

	private static void FillArguments(TargetDto target)
	{
		target.FullSelectorArgument = target.PartialSelector;
		target.FuzzySelectorArgument = target.FuzzyPartialSelector;
		target.NativeTextArgument = target.NativeText;
		target.CvTextArgument = target.CvText;
	}

	/// <summary>
	/// Returns null for a null input and otherwise converts the app.
	/// </summary>
	private static TargetAppDto? ToTargetAppDto(ITargetApp? targetApp)
	{
		if (targetApp == null)
		{
			return null;
		}
		return TargetConverters.ToTargetAppDto(targetApp);
	}

	/// <summary>
	/// With the RunningJobInformationV8 feature, the project comes from job information. Otherwise
	/// the working directory is used and the framework follows bitness: a 64-bit process gives
	/// Windows, a 32-bit process gives Legacy.
	/// </summary>
	private void InitializeProjectInformation(IExecutorRuntime executorRuntime)
	{
		_initiatedBy = executorRuntime?.RunningJobInformation?.InitiatedBy;
		if (executorRuntime != null && executorRuntime.HasFeature("RunningJobInformationV8"))
		{
			LoadProjectFromJobInformation(executorRuntime);
		}
		else
		{
			_projectDirectory = Directory.GetCurrentDirectory();
			_projectTargetFramework = (Environment.Is64BitProcess ? ProjectTargetFramework.Windows : ProjectTargetFramework.Legacy);
		}
	}

	/// <summary>
	/// Not inlined, so the JIT compiles this method's job-information access only when it is first
	/// called, which happens after the feature check.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LoadProjectFromJobInformation(IExecutorRuntime executorRuntime)
	{
		_projectTargetFramework = GetProjectTargetFramework(executorRuntime.RunningJobInformation);
		// A missing project directory stays null and is passed to the client as null.
		_projectDirectory = executorRuntime.RunningJobInformation?.ProjectDirectory;
	}

	private async Task<IClipboardAIResponse> GetAccessTokenAsync(bool refresh)
	{
		string accessToken = await _accessProviderService.GetAiFabricAccessTokenAsync(refresh);
		return new GetAccessTokenForClipboardAIResponse
		{
			AccessToken = accessToken
		};
	}

	/// <summary>
	/// Maps the robot's enum one to one; null or any other value falls back to Windows.
	/// </summary>
	private static ProjectTargetFramework GetProjectTargetFramework(IRunningJobInformation runningJob)
	{
		return runningJob?.TargetFramework switch
		{
			UiPath.Robot.Activities.Api.ProjectTargetFramework.Portable => ProjectTargetFramework.Portable, 
			UiPath.Robot.Activities.Api.ProjectTargetFramework.Windows => ProjectTargetFramework.Windows, 
			UiPath.Robot.Activities.Api.ProjectTargetFramework.Legacy => ProjectTargetFramework.Legacy, 
			_ => ProjectTargetFramework.Windows, 
		};
	}

	/// <summary>
	/// A null source gives null. A non-blank title wins; otherwise only SchemaData can supply the
	/// indicated element's display name. For example, title "  " with a FileSchemaData source gives
	/// a null title.
	/// </summary>
	private static ClipboardAISourceData? GetClipboardAISourceData(ISchemaData? source, string? title, IPerformanceLogger logger)
	{
		if (source == null)
		{
			return null;
		}
		SchemaData schemaData = source as SchemaData;
		Schema schema = ((schemaData != null) ? schemaData.RawSchema : null);
		string sourceTitle = (!string.IsNullOrWhiteSpace(title)) ? title : schema?.IndicateElementData?.GetDisplayName();
		logger.Debug?.Write("Using source title: " + sourceTitle + ".");
		if (source is FileSchemaData fileSchemaData)
		{
			logger.Debug?.Write("Using FilePath: `" + fileSchemaData.FilePath + "`.");
		}
		return new ClipboardAISourceData
		{
			Title = sourceTitle,
			Payload = GetSourcePayload(source)
		};
	}

	/// <summary>
	/// Each known source type becomes its own payload; any other type gives a null payload.
	/// </summary>
	private static ISchemaDataPayload? GetSourcePayload(ISchemaData requestSource)
	{
		switch (requestSource)
		{
		case SchemaData schemaData:
			return new UiPath.UIAutomationNext.API.Models.SchemaDataPayload
			{
				SerializedSchema = SerializeSchema(schemaData.RawSchema)
			};
		case FileSchemaData fileSchemaData:
			return new FileSchemaDataPayload
			{
				FilePath = fileSchemaData.FilePath,
				Range = fileSchemaData.Range
			};
		case Base64SchemaData base64SchemaData:
			return new Base64SchemaDataPayload
			{
				Base64 = base64SchemaData.Base64,
				FileType = base64SchemaData.FileType,
				Range = base64SchemaData.Range
			};
		case TextSchemaData textSchemaData:
			return new TextSchemaDataPayload
			{
				Text = textSchemaData.Text
			};
		default:
			return null;
		}
	}

	/// <summary>
	/// Serializer settings are chosen by the schema's runtime type, so derived schema types
	/// serialize with their own settings.
	/// </summary>
	private static string? SerializeSchema(Schema? source)
	{
		if (source == null)
		{
			return null;
		}
		return JsonConvert.SerializeObject(source, JsonSerializerSettingsProvider.GetSerializerSettings(source?.GetType() ?? typeof(Schema)));
	}
}
