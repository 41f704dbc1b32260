/*
 * View model contract that raises ResizeRequested, carrying HelperSizeChangedEventArgs.
 */
using System;

using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IResizableHelperControlViewModel
    {
        event EventHandler<HelperSizeChangedEventArgs>? ResizeRequested;
    }
}
