/*
 * Message that carries a failure across the channel as a type name and text, from which the
 * receiver rebuilds an exception.
 */
using System;
using System.Text.Json.Serialization;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages
{
    internal class ExceptionResponse : IBaseMessage
    {
        [JsonConstructor]
        public ExceptionResponse()
        {
        }

        public ExceptionResponse(Exception ex)
        {
            ExceptionType = ex.GetType().FullName;
            // ToString includes the stack trace and inner exceptions, not just the message.
            Message = ex.ToString();
        }

        public string ExceptionType { get; set; }

        public string Message { get; set; }
    }
}
