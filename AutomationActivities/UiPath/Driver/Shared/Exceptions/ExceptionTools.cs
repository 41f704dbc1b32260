using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;

namespace UiPath.Driver.Shared.Exceptions
{
    /// <summary>
	/// Base WORKBENCH exception tools
	/// </summary>
    internal static class ExceptionTools
    {
        private const string _errorMessageFormat = "Exception from HRESULT: 0x{0:X}";

        public static COMException GetCOMException(string message, int internalCode, object[] parameters)
        {
            // HelpLink carries the JSON of the parameters, not a link; readers must parse it as
            // such.
            return new COMException(message, internalCode)
            {
                HelpLink = SerializeExceptionMessageParameters(parameters)
            };
        }

        /// <summary>
        /// Creates a COM exception with the given error value. Parameters are stored in happlink property (serialized to json).
        /// The default error message will be text defined in _errorMessageFormat
        /// </summary>
        /// <param name="errorCode">Error code of the COM exception</param>
        /// <param name="errorMsgArgs">parameters to be serialized to JSON</param>
        /// <returns>COM exception</returns>
        public static COMException FromHResult(int errorCode, params object[] errorMsgArgs)
        {
            // Example: code 0x80004005 with arguments ("a", 1) gives message "Exception from
            // HRESULT: 0x80004005" and HelpLink holding the JSON array.
            var errorMsgArgsJson = SerializeExceptionMessageParameters(errorMsgArgs);
            return FromHResultAndArgsJson(errorCode, errorMsgArgsJson);
        }

        /// <summary>
        /// Creates a COM exception with the given error value. Parameters are stored in happlink property (serialized to json).
        /// The default error message will be text defined in _errorMessageFormat
        /// </summary>
        /// <param name="errorCode">Error code of the COM exception</param>
        /// <param name="errorMsgArgsAsJson">parameters as JSON serialized (use SerializeExceptionMessageParameters to create)</param>
        /// <returns>COM exception</returns>
        public static COMException FromHResultAndArgsJson(int errorCode, string errorMsgArgsAsJson)
        {
            string defaultExceptionMessage = GetDefaultExceptionMessage(errorCode);
            return new COMException(defaultExceptionMessage, errorCode) 
            { 
                HelpLink = errorMsgArgsAsJson 
            };
        }

        public static string GetDefaultExceptionMessage(int errorCode)
        {
            // Negative codes print as their 32-bit two's complement in hex.
            return String.Format(_errorMessageFormat, errorCode);
        }

        /// <summary>
        /// Serializes the error parameters given as an object array to a JSON string. It
        /// is suitable for <see cref="COMException.HelpLink"/> property.
        /// </summary>
        /// <param name="errorMsgArgs"></param>
        /// <returns></returns>
        public static string SerializeExceptionMessageParameters(params object[] errorMsgArgs)
        {
            // Declared as object[], so each element's runtime type must be known to
            // DataContractJsonSerializer or serialisation throws.
            var serializer = new DataContractJsonSerializer(typeof(object[]));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, errorMsgArgs);

            var result = stream.ToArray();
            return Encoding.UTF8.GetString(result);
        }
    }
}
