using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// View Model for web selection
    /// </summary>
    internal interface IWebSelectionViewModel
    {
        /// <summary>
        /// Closes the Selection viewmodel
        /// </summary>
        void Close();

        /// <summary>
        /// Updates the <see cref="IWebSelectionViewModel"/>
        /// </summary>
        /// <param name="state">The <see cref="SelectionState"/> to be set</param>
        /// <param name="mode">The <see cref="SelectionMode"/> to be set</param>
        /// <param name="isHoverable">If false, it will simulate user click over the current node</param>
        void Update(SelectionState state, SelectionMode mode, bool isHoverable);

        /// <summary>
        /// This returns a task, so await it before acting on the result; false means the element is
        /// not in view.
        /// </summary>
        Task<bool> IsInViewAsync(IDescriptorElement element);
    }
}
