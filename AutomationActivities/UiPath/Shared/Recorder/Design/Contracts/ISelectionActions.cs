/*
 * Commands that a running selection session can receive: validate, refresh, process custom data,
 * and close, cancel, pause, resume or stop. It can also add or remove elements and regions, and
 * read back its result, context and options.
 */
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ISelectionActions
    {
        Task Validate(IDescriptorElement application);

        /// <summary>
        /// Returns a bool; reason defaults to SelectionRefreshReason.Default.
        /// </summary>
        Task<bool> Refresh(SelectionRefreshReason reason = SelectionRefreshReason.Default);

        Task ProcessCustomDataAsync(IDescriptorElement application, ISelectionCustomData customData);

        Task Close();

        Task Cancel();

        Task Pause(IPauseOptions options);

        Task Resume();

        Task Stop();

        Task<ISelectionData> GetResultAsync();

        Task AddElementAsync(IDescriptorElement element, ElementType elementType, IElementActionInfo actionInfo);

        Task AddRegionAsync(IRegionInfo regionInfo);

        Task<bool> RemoveElementAsync(IDescriptorElement element);

        ISelectionContext GetSelectionContext();

        ISelectionOptions GetSelectionOptions();
    }
}
