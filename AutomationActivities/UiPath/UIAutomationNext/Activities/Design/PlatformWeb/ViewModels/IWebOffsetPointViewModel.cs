/*
 * An offset point view model for the web platform, which adds an event signalling that the offset
 * point was updated.
 */
using System;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

internal interface IWebOffsetPointViewModel : IOffsetPointViewModel
{
    event EventHandler OffsetPointUpdated;
}
