using System.Activities;

using UiPath.Core;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Common properties of activities that act on a UI target.
/// </summary>
public interface ITargetBase : IHasObjectReferences, IHasSyncObjects
{
    string DisplayName { get; set; }

    InArgument<bool> ContinueOnError { get; set; }

    /// <summary>
    ///     Unique timeout for the corresponding activity, if set. Expressed in seconds.
    /// </summary>
    InArgument<double> Timeout { get; set; }

    /// <summary>
    /// The unit of the delays is not stated here; Timeout is in seconds.
    /// </summary>
    InArgument<double> DelayAfter { get; set; }

    InArgument<double> DelayBefore { get; set; }

    InArgument<UiElement> InUiElement { get; set; }

    /// <summary>
    ///     Indicates the object selected prior to the design session involving this activity.
    /// </summary>
    TargetAnchorable Target { get; set; }

    string ScopeIdentifier { get; set; }

    /// <summary>
    ///     Scope from design time, empty for unscoped activities.
    /// </summary>
    InArgument<object> InScope { get; set; }

    bool RequiresInitialization { get; set; }

    NActivityVersion Version { get; set; }

    // by default this should be false, it is set to true when we need to refresh the cv part of ux tree
    bool ForceRefreshView { get; }

    /// <summary>
    /// Looks up the scope identity stored under a key.
    /// </summary>
    ScopeIdentity GetScopeIdentityByKey(string key);
}
