/*
 * Message channel contract: it raises MessageReceived for incoming messages, sends one-way
 * messages, and sends requests whose typed reply completes the returned task.
 */
using System;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal interface IServerlessCommunication
    {
        event Action<IServerlessCommunication, IPayload> MessageReceived;

        Task<TResponse> SendAsync<TResponse, TRequest>(TRequest req)
            where TResponse : IBaseMessage
            where TRequest : IBaseMessage;

        /// <summary>
        /// Fire and forget.
        /// </summary>
        void Send(IBaseMessage data);
    }
}
