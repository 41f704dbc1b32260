/*
 * Exception carrying an error code beside its message: the code is appended to the message text
 * and also kept in ErrorCode, which is written by GetObjectData and read back by the private
 * deserialization constructor so it survives serialization.
 */
using System;
using System.Runtime.Serialization;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api
{
    [Serializable]
    [FeatureRequirement(Constants.FormsV1)]
    public sealed class StudioDesignApiException : Exception
    {
        public StudioDesignApiException(string message, string errorCode, Exception innerException = null)
            : base(Format(message, errorCode), innerException)
        {
            ErrorCode = errorCode;
        }

        private StudioDesignApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Starts empty so a stored null code still leaves ErrorCode non-null.
            ErrorCode = string.Empty;
            if (info.GetValue(nameof(ErrorCode), typeof(string)) is string errorCode)
                ErrorCode = errorCode;
        }

        public string ErrorCode { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ErrorCode), ErrorCode);
        }

        /// <summary>
        /// For example, message "Load failed" with code "E01" becomes "Load failed (E01)".
        /// </summary>
        static string Format(string message, string errorCode) => $"{message} ({errorCode})";
    }
}
