/*
 * Declares message exchange. Send returns nothing, SendAsync awaits a typed reply, and incoming
 * messages arrive through MessageReceived together with the receiving communication object. The
 * internal variant adds a reply to a given trigger message.
 */
using System.Threading.Tasks;
using System;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication
{
    internal interface IInternalCommunication : ICommunication
    {
        void Reply(IPayload triggerMessage, IBaseMessage data);
    }
    internal interface ICommunication
    {
        event Action<ICommunication, IPayload> MessageReceived;
        /// <summary>
        /// The response type comes first and the request type second, so explicit calls list them
        /// in that order, and both must implement IBaseMessage.
        /// </summary>
        Task<TResponse> SendAsync<TResponse, TRequest>(TRequest req) where TResponse : IBaseMessage where TRequest : IBaseMessage;
        void Send(IBaseMessage data);
    }
    
}
