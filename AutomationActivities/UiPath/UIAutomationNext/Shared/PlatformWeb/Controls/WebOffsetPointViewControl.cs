/*
 * Bridges hover notifications from a web communication channel into the offset point view model.
 * The constructor registers OnHover for OffsetPointHoverEvent on the channel, and Dispose
 * unregisters it. The control should therefore be disposed when its view goes away, so that later
 * events stop reaching it. Each event copies its Hover flag into both this control's IsMouseOver
 * and the view model's.
 */
using System;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Controls;

internal class WebOffsetPointViewControl : IOffsetPointControl, IDisposable
{
    private readonly IOffsetPointViewModel _viewModel;
    private readonly ICommunicationChannel _channel;
    private readonly IBaseLogger _logger;

    public WebOffsetPointViewControl(
        IOffsetPointViewModel viewModel,
        ICommunicationChannel channel,
        IBaseLogger logger)
    {
        _viewModel = viewModel;
        _channel = channel;
        _logger = logger;
        _channel.RegisterHandler<OffsetPointHoverEvent>(OnHover);
    }

    public bool IsMouseOver { get; set; }
    public bool IsMouseOverDelete { get; set; }

    public void Dispose()
    {
        _channel.UnRegisterHandler<OffsetPointHoverEvent>();
    }

    /// <summary>
    /// Handles the event synchronously and returns an already completed task; the message and
    /// channel arguments are not read.
    /// </summary>
    private Task OnHover(UIAutomationNext.Activities.Design.PlatformWeb.UIAMessage message, OffsetPointHoverEvent payload, ICommunicationChannel channel)
    {
        IsMouseOver = payload.Hover;
        _viewModel.IsMouseOver = payload.Hover;
        _logger.Debug(payload.Hover);
        return Task.CompletedTask;
    }
}
