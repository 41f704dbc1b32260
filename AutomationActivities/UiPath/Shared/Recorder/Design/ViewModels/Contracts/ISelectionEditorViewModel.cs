/*
 * Editor view model that follows a selection. It receives contexts through SelectionInitialized
 * and SelectionUpdated, the latter with custom data. ApplyChanges completes asynchronously with a
 * bool, and ConfirmSaveChanges returns a WPF MessageBoxResult.
 */
using System.Threading.Tasks;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using System.Windows;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ISelectionEditorViewModel : IControlViewModel
{
    IWindow Window { get; set; }

    void SelectionInitialized(ISelectionContext context);

    void SelectionUpdated(ISelectionContext context, ISelectionCustomData customData);

    bool EnableAutoApplyChanges { get; }

    bool HasValidConfiguration { get; }

    Task<bool> ApplyChanges();

    void Unload();

    MessageBoxResult ConfirmSaveChanges();
}
