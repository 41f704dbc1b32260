/*
 * Extends IProgressCallback with the interactive surface of a selection session. It adds events
 * for state, mode, mouse passthrough, keys and mouse wheel, and flags for initializing,
 * interactive and closing. Selection, passthrough and anchor modes can be set. Other calls show,
 * hide, pause or resume the session, its elements, custom elements, windows and hover highlight.
 */
using System;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ISelectionInteraction : IProgressCallback
    {
        event EventHandler SelectionStateChanged;

        event EventHandler SelectionModeChanged;

        event EventHandler SelectionMousePassthroughModeChanged;

        event EventHandler<KeyboardInputEventArgs> KeyDown;

        event EventHandler<KeyboardInputEventArgs> KeyUp;

        event EventHandler<ProcessMouseWheelEventArgs> MouseWheel;

        bool IsInitializing { get; }

        bool IsInteractive { get; }

        bool IsClosing { get; }

        /// <summary>
        /// True when the selection options show the helper, that is outside window mode.
        /// </summary>
        bool IsHelperRequired();

        SelectionMode SelectionMode { get; set; }

        SelectionMousePassthroughMode MousePassthroughMode { get; set; }

        AnchorMode AnchorMode { get; set; }

        /// <summary>
        /// Hands toExecute a progress callback for the given application.
        /// </summary>
        Task WithProgressCallback(IDescriptorElement application, Func<IProgressCallback, Task> toExecute);

        IProgressCallback GetCurrentProgressCallback();

        void Show();

        /// <summary>
        /// Unlike Pause, Hide takes IPauseOptions, the same type that ISelectionActions.Pause
        /// takes.
        /// </summary>
        void Hide(IPauseOptions options);

        void Pause();

        void Resume();

        void ShowElements();

        void HideElements();

        /// <summary>
        /// Custom elements can be shown or hidden one by one, or enabled and disabled all at once;
        /// showFirstAsTarget defaults to false.
        /// </summary>
        Task ShowCustomElementsAsync(IEnumerable<IDescriptorElement> elements, bool showFirstAsTarget = false);

        void EnableAllCustomElements();

        void HideCustomElements(IEnumerable<IDescriptorElement> elements);

        void DisableAllCustomElements();

        bool SetSelected(IDescriptorElement descriptorElement);

        void ShowWindow(IWindowConfiguration windowConfiguration);

        void HideWindow(IWindowConfiguration windowConfiguration);

        void AddAnchor();

        void SuspendHoverHighlight();

        void ResumeHoverHighlight();
    }
}
