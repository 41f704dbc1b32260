/*
 * Makes selection windows click-through by hooking their WPF window procedures. EnableTransparency
 * adds a hook and records it, and RemoveTransparencyHooks detaches every recorded hook and drops
 * the list. Whether a hit test passes through is asked of the input provider on each message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    internal class TransparencyHooksProvider: ITransparencyHooksProvider
    {
        private readonly ISelectionInputProvider _selectionInputProvider;
        private List<Tuple<nint, HwndSource>> _transparencyHooks;
        public TransparencyHooksProvider(ISelectionInputProvider selectionInputProvider)
        {
            _selectionInputProvider = selectionInputProvider;
        }

        public void EnableTransparency(nint wHandle)
        {
            // A null provider, or one lacking RequiresTransparency, makes this true, so no hook is
            // added.
            if (!_selectionInputProvider?.Capabilities.HasFlag(ProviderCapabilities.RequiresTransparency) ?? true)
            {
                return;
            }

            var hwndSource = HwndSource.FromHwnd(wHandle);
            // FromHwnd gives null for a handle with no WPF HwndSource; such a window is neither
            // hooked nor recorded.
            if (hwndSource != null)
            {
                hwndSource.AddHook(SelectionWindowWndProc);
                _transparencyHooks ??= new List<Tuple<nint, HwndSource>>();
                _transparencyHooks.Add(new(wHandle, hwndSource));
            }
        }

        public void RemoveTransparencyHooks()
        {
            _transparencyHooks?.ForEach(h=> h.Item2.RemoveHook(SelectionWindowWndProc));
            _transparencyHooks = null;
        }

        private const int WmNchittest = 0x84;
        nint SelectionWindowWndProc(nint hWnd, int msg, nint wParam, nint lParam, ref bool handled)
        {
            if (msg == WmNchittest)
            {
                if (_selectionInputProvider?.IsTransparentSelectionRequired??false)
                {
                    handled = true;
                    // Answering WM_NCHITTEST with HTTRANSPARENT (-1) sends the mouse input to the
                    // window underneath.
                    return new IntPtr(-1);
                }
            }

            // Zero with handled left false lets WPF process the message normally.
            return IntPtr.Zero;
        }
    }
}
