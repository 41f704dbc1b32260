using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// The selection screen as the extraction wizard uses it, one kind for each platform: it picks the
/// columns' elements and the next link in the wizard's application, tells of the selection's
/// progress, finds the descriptors of the application and of the table, and shows the wizard's
/// messages.
/// </summary>
internal abstract class BaseDataSelectionProvider
{
    public abstract event EventHandler Started;

    public abstract event EventHandler Stopped;

    public abstract event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    public abstract event EventHandler<SelectionConfirmedEventArgs> SelectionConfirmed;

    public abstract event EventHandler<ComputerVisionRefreshEventArgs> CvDataUpdated;

    /// <summary>An option of a highlighted element picked while the selection is idle.</summary>
    public abstract event EventHandler<OptionSelectedEventArgs> IdleOptionSelected;

    /// <summary>Asks whether an option is offered for a highlighted element.</summary>
    public abstract event EventHandler<OptionSelectedEventArgs> IsIdleOptionAvailable;

    public abstract event EventHandler ExtensionInstallRequested;

    /// <summary>The running selection, null when none runs.</summary>
    public abstract ISelection Selection { get; }

    public abstract bool Running { get; }

    /// <summary>The wizard's window, which owns the windows opened beside the selection.</summary>
    public abstract Window Window { get; }

    /// <summary>The interaction mode the last selection was made in.</summary>
    public abstract NInteractionMode? InteractionMode { get; }

    public abstract IVariablesProvider VariableProvider { get; }

    /// <summary>The target picked, or null when the selection ends without one.</summary>
    public abstract Task<ITargetAnchorable> StartSelection(DataSelectionOptions options);

    public abstract Task StopSelection(bool cancel = true);

    public abstract ISelectionData GetSelectionDataSlim();

    public abstract Task ClearAsync();

    public abstract Task<IApplicationDescriptorElement> GetApplicationDescriptorElement(ITargetApp application, bool refreshSessionData, CancellationToken token);

    public abstract Task<ITargetDescriptorElement> GetTargetDescriptorElement(IUiNodeX node, CancellationToken token);

    public abstract Task ShowErrorAsync(string message);

    public abstract Task<MessageBoxResult> ShowMessageAsync(MessageSettings settings);
}
