/*
 * WPF designer for the SAP call-transaction activity that hands every library operation to its
 * TargetSelector control.
 */
using UiPath.Platform.ObjectLibrary;

// ReSharper disable once CheckNamespace
namespace UiPath.Core.Activities.Design.SAP;

public partial class CallTransactionDesigner : IActivityDesigner2
{
    public CallTransactionDesigner()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Like AddToLibrary and UnlinkFromLibrary, this returns the control's task unchanged.
    /// </summary>
    public Task RefreshLibraryContent()
    {
        return TargetSelector.RefreshLibraryContent();
    }

    /// <summary>
    /// Implements <see cref="IActivityDesigner.AddToLibrary"/>.
    /// </summary>
    public Task AddToLibrary()
    {
        return TargetSelector.AddToLibrary();
    }

    /// <summary>
    /// Implements <see cref="IActivityDesigner.UnlinkFromLibrary"/>.
    /// </summary>
    public Task UnlinkFromLibrary()
    {
        return TargetSelector.UnlinkFromLibrary();
    }
}
