/*
 * Declares the full recorder-facing descriptor provider. It combines the core, designer and
 * advanced-analysis contracts with session settings, computer-vision state, and async lookups of
 * application, target and match descriptors. The computer-vision, native-text and semantic
 * selection providers take an instance of this interface as a parameter on their lookups. Change
 * notifications go out through ActivityTypeChanged and CvStatusChanged. Because it is IDisposable,
 * whoever creates an instance owns its disposal, and Cleanup is a separate method from Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.Contracts;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    internal interface IDriverDescriptorProvider : IDescriptorProviderCore, IDescriptorProviderDesigner, IAdvancedAnalysisProvider, IService, IDisposable
    {
        event EventHandler ActivityTypeChanged;
        event EventHandler<ComputerVisionRefreshEventArgs> CvStatusChanged;

        /// <summary>
        /// The new modifier hides same-named members of a base interface. Code typed against this
        /// interface sees these declarations and their types, while code typed against the base
        /// sees the base versions, so an implementing class has to supply both.
        /// </summary>
        new SelectionActivityType ActivityType { get; set; }
        IVariablesProvider VariablesProvider { get; set; }
        new SelectorStrategy Strategy { get; set; }
        new CollectApplicationDataMode CollectApplicationDataMode { get; set; }
        /// <summary>
        /// Get-only at this level, so this interface offers no way to replace the session data.
        /// </summary>
        new ISelectionSessionData SelectionSessionData { get; }
        new IWingmanSessionData WingmanSessionData { get; set; }
        bool HasUnifiedSelector { get; set; }
        bool IsSemanticSelection { get; set; }
        bool EnableApplicationWindows { get; set; }
        bool InferActivityType { get; set; }
        bool EnableElementEditor { get; set; }
        bool IsWebViewAllowed { get; set; }
        bool EnableCacheRefreshOnTarget { get; set; }
        bool DisableTargetFind { get; set; }
        /// <summary>
        /// Nullable, so it has three states: true, false and null, where null is distinct from
        /// false.
        /// </summary>
        bool? ComputerVisionStatus { get; set; }
        IObjectRepositoryProvider ObjectRepositoryProvider { get; set; }
        ITargetingMethodSettings TargetingMethodSettings { get;  }
        IObjectEditorViewModel ObjectDetailsViewModel { get; set; }
        IIdleSelectionOptionsConfiguration IdleConfiguration { get; set; }

        Task SetFocusToNode(ITargetApp targetApp, IUiNodeX uiNodeX);
        Task EnsureAllComputerVisionCache(CancellationToken token);
        Task EnsureHelperInitializedAsync();
        Task UpdateHelperSimulateModeAsync();
        /// <summary>
        /// Three overloads. The first two take a target app and express session-data refresh either
        /// as a plain flag or as a RefreshSessionDataOptions value. The third starts from an
        /// existing application descriptor instead of a target app.
        /// </summary>
        Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(ITargetApp targetApp, bool refreshSessionData, CancellationToken token);
        Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(ITargetApp targetApp, RefreshSessionDataOptions options, CancellationToken token);
        Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(IApplicationDescriptorElement element, CancellationToken token);
        Task<IEnumerable<IDescriptorElement>> GetAllNativeTextMatchesAsync(CancellationToken token);
        Task<IEnumerable<IDescriptorElement>> GetAllComputerVisionMatchesAsync(CancellationToken token);
        /// <summary>
        /// Takes a TargetSearchSteps step and reports progress through the callback while
        /// collecting match descriptors for the given target.
        /// </summary>
        Task<IEnumerable<IMatchDescriptorElement>> GetMatchesAsync(ITargetDescriptorElement target, TargetSearchSteps step, IProgressCallback callback, CancellationToken token);
        /// <summary>
        /// Two overloads: one takes a single IUiNodeX and the other takes a
        /// GetTargetDescriptorElementRequest.
        /// </summary>
        Task<ITargetDescriptorElement> GetTargetDescriptorElement(IUiNodeX nodeX, CancellationToken token);
        Task<ITargetDescriptorElement> GetTargetDescriptorElement(GetTargetDescriptorElementRequest request, CancellationToken token);
        Task<IGetTextResult> GetTextAsync(ITargetDescriptorElement targetDescriptorElement, CancellationToken token);
        /// <summary>
        /// Receives the existing changes and an IApplicationCache alongside the context, and
        /// returns an ISelectionChanges value.
        /// </summary>
        Task<ISelectionChanges> FindWithRuntime(ISelectionContext context, ISelectionChanges existingChanges, IApplicationCache cache, IProgressCallback callback, CancellationToken token);
        void Cleanup();
        void SetNextSelectorStrategy();
        void SetSelectorStrategy(SelectorStrategy selectedStrategy);
        /// <summary>
        /// SetComputerVision takes an explicit value, while ToggleComputerVision takes none and
        /// returns a bool. ISelectionHelperViewModel declares the same pair.
        /// </summary>
        void SetComputerVision(bool value);
        bool IsCvEnabledInProjectSettings(IApplicationDescriptorElement appDescriptor);
        void SetOCREngine(OCREngineData ocrEngine);
        bool ToggleComputerVision();
        Task SelectionReloaded();
    }
}
