/*
 * Declares the shared contract of target preview view models. They bind to a workflow ModelItem
 * and the name of its target property, and expose the current target and the UI automation scopes
 * around it. Callers start an indication through IndicateAsync with an IndicateMode and receive an
 * IndicateResult, alongside a TargetIndicated event. Scope changes, design-time application
 * overrides and object repository data go through the remaining members.
 */
using System.Activities.Presentation.Model;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Models;
using System;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface IBaseTargetPreviewViewModel : IBaseViewModel, INotifyPropertyChanged
    {
        event EventHandler<TargetIndicatedEventArgs> TargetIndicated;
        /// <summary>
        /// ModelItem and TargetPropertyName are both settable, so one view model can be pointed at
        /// another activity or property after it is created.
        /// </summary>
        ModelItem ModelItem { get; set; }
        string TargetPropertyName { get; set; }
        ITargetAnchorable Target { get; }
        bool HasTarget { get; }
        ObservableCollection<IUIAutomationScopeDesignInfo> Scopes { get; }
        IUIAutomationScopeDesignInfo CurrentScope { get; }
        Task<IndicateResult> IndicateAsync(IndicateMode mode);
        void ScopeInfoUpdated(IUIAutomationScopeDesignInfo info);
        void SetCurrentScope(IUIAutomationScopeDesignInfo scope);
        void UpdateUIAutomationScopes();
        /// <summary>
        /// This follows the Try pattern: read targetApp only when the method returns true.
        /// </summary>
        bool TryGetTargetApplication(out ITargetApp targetApp);
        /// <summary>
        /// Together with GetDesignTimeApplicationOverride, this forms a set and get pair for one
        /// ITargetApp value.
        /// </summary>
        void SetDesignTimeApplicationOverride(ITargetApp targetApp);
        bool IsORSupported();
        ITargetApp GetDesignTimeApplicationOverride();
        bool InsideValidScopeOrLoose();
        /// <summary>
        /// ChangeScope and SetCurrentScope take the same argument and the contract does not tell
        /// them apart, so check the implementation before using one in place of the other.
        /// </summary>
        void ChangeScope(IUIAutomationScopeDesignInfo scope);
        IVariablesProvider GetVariablesProvider();
        SelectionActivityType GetActivityType();
        /// <summary>
        /// The method takes an ObjectRepositoryDesignData and returns one of the same type, so
        /// callers pass existing data in and use the returned instance.
        /// </summary>
        ObjectRepositoryDesignData GetObjectRepositoryDesignData(ObjectRepositoryDesignData designData);
        void UpdateTarget(ITargetAnchorable toSet);
        void SendObjectRepositoryTelemetry();
    }
}
