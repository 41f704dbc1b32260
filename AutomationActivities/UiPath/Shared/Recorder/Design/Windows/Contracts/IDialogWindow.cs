/*
 * Declares three contracts: a modal dialog extending IWindow, a provider driving hover and button
 * commands at a point in a window, and a provider of transparency hooks.
 */
using System;
using System.Windows;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IDialogWindow : IWindow
    {
        bool? ShowDialog();
        bool? DialogResult { get; set; }
    }
    
    internal interface ISimulatedInputProvider
    {
        void DisableSimulatedHover(IWindow window);
        void UpdateSimulateHoverByPoint(IWindow window, System.Drawing.Point clientPoint);
        bool ExecuteButtonCommandByPoint(IWindow window, System.Drawing.Point clientPoint);
    }

    internal interface ITransparencyHooksProvider
    {
        void EnableTransparency(IntPtr wHandle);
        void RemoveTransparencyHooks();
    }
}
