/*
 * Static helpers that send typed requests to the browser driver behind a UiNode. Each method
 * serializes its request object to JSON with DataContractJsonSerializer, passes it with a
 * UiBrowserDriverRequest kind to ExecuteBrowserDriverRequestAsync, and deserializes the JSON reply
 * into the matching response type. Requests without parameters send the JSON literal null. Nodes
 * in replies arrive serialized and are rebuilt through DeserializeNode on the node that made the
 * call.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

using UiPath.Interop;

namespace UiPath
{
    public static class UiBrowserDriverRequestsExecutor
    {
        /// <summary>
        /// The JSON null literal, sent as the body of requests that carry no parameters.
        /// </summary>
        private static string EmptyJson = "null";

#pragma warning disable CA1034 // Nested types (exposed on documented API)
        public class ToggleBlurEventsRequest
        {
            [DataMember]
            public bool EnableBlurEvents { get; set; }

            public ToggleBlurEventsRequest()
            { }
        }

        public static async Task ToggleBlurEventsInTabAsync(UiNode tab, ToggleBlurEventsRequest request)
        {
            var jsonReq = Serialize(request);
            // The reply is discarded; only completion or an exception reaches the caller.
            await tab.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.ToggleBlurEventsInTab, jsonReq);
        }

#pragma warning disable CA1034 // Nested types (exposed on documented API)
        public class RouteEventsToMainFrameRequest
        {
            [DataMember]
            public bool EnableRouting { get; set; }

            [DataMember]
            public string[] Events { get; set; }

            public RouteEventsToMainFrameRequest()
            { }
        }

        public static async Task RouteEventsToMainFrameAsync(UiNode tab, RouteEventsToMainFrameRequest request)
        {
            var jsonReq = Serialize(request);
            await tab.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.RouteEventsToMainFrame, jsonReq);
        }

#pragma warning disable CA1034 // Nested types (exposed on documented API)
        public class IsCoveredByPopupResponse
        {
            [DataMember]
            public bool IsCovered { get; set; }

            [DataMember]
            public string SerializedUiNode { get; set; }

            /// <summary>
            /// Set locally after deserialization, from SerializedUiNode; it carries no DataMember
            /// attribute.
            /// </summary>
            public UiNode UiNode { get; set; }
            
            public IsCoveredByPopupResponse()
            { }
        }

        public static async Task<IsCoveredByPopupResponse> IsCoveredByPopupAsync(UiNode node)
        {
            var jsonRes = await node.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.IsCoveredByPopup, EmptyJson);
            var response = Deserialize<IsCoveredByPopupResponse>(jsonRes);

            // The node is rebuilt only when IsCovered is true; otherwise UiNode is null and
            // SerializedUiNode is not read.
            response.UiNode = response.IsCovered ? node.DeserializeNode(response.SerializedUiNode) : null;

            return response;
        }

        public static async Task<UiNode> GetReliableElementAsync(UiNode node)
        {
            // The whole reply is a serialized node and goes straight to DeserializeNode, with no
            // response wrapper.
            var json = await node.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.GetReliableElement, EmptyJson);
            var reliableElement = node.DeserializeNode(json);
            return reliableElement;
        }

        public class LoadScriptRequest
        {
            [DataMember]
            public string ScriptId { get; set; }
            [DataMember]
            public string ScriptCode { get; set; }

            public LoadScriptRequest()
            { }

            public LoadScriptRequest(string scriptId, string scriptCode)
            {
                ScriptId = scriptId;
                ScriptCode = scriptCode;
            }
        }

        public class LoadScriptResponse
        {
            [DataMember] 
            public bool Success { get; set; }
            [DataMember]
            public string ErrorMessage { get; set; }

            public LoadScriptResponse()
            {
            }
        }
        
        public static async Task<LoadScriptResponse> LoadScriptAsync(UiNode node, LoadScriptRequest request)
        {
            // Passed explicitly as false, unlike the calls here that omit this argument.
            bool isIdempotent = false;

            var jsonReq = Serialize(request);
            var jsonRes = await node.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.LoadScript, jsonReq, isIdempotent);
            var response = Deserialize<LoadScriptResponse>(jsonRes);
            return response;
        }

#pragma warning disable CA1034 // Nested types (exposed on documented API)
        public class ExecuteScriptRequest
        {
            [DataMember]
            public string ScriptId { get; set; }

            [DataMember]
            public string InputJson { get; set; }

            [DataMember]
            public UiInjectJsExecutionWorld ExecutionWorld { get; set; }
            
            public ExecuteScriptRequest()
            { }

            public ExecuteScriptRequest(string scriptId, string inputJson, UiInjectJsExecutionWorld world)
            {
                ScriptId = scriptId;
                InputJson = inputJson;
                ExecutionWorld = world;
            }
        }

        public enum ExecuteScriptRetCode
        {
            /// <summary>
            /// Failed is 0, so a reply that lacks RetCode deserializes as Failed.
            /// </summary>
            Failed = 0,
            CouldNotFindScriptId = 1,
            Success = 2
        }

        public class ExecuteScriptResponse
        {
            [DataMember]
            public string ResponseJson { get; set; }

            [DataMember]
            public ExecuteScriptRetCode RetCode { get; set; }

            [DataMember]
            public string ErrorMessage { get; set; }
            
            public ExecuteScriptResponse()
            { }
        }

        public static async Task<ExecuteScriptResponse> ExecuteScriptAsync(UiNode node, ExecuteScriptRequest request)
        {
            var jsonReq = Serialize(request);
            var jsonRes = await node.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.ExecuteScript, jsonReq);
            var response = Deserialize<ExecuteScriptResponse>(jsonRes);
            return response;
        }

#pragma warning disable CA1034 // Nested types (exposed on documented API)
        /// <summary>
        /// This type has no members and serializes to an empty JSON object.
        /// </summary>
        public class DetachBrowserExtensionDebuggerRequest
        {
            public DetachBrowserExtensionDebuggerRequest()
            { }
        }

        public class DetachBrowserExtensionDebuggerResponse
        {
            public DetachBrowserExtensionDebuggerResponse()
            { }
        }

        public static async Task<DetachBrowserExtensionDebuggerResponse> DetachBrowserExtensionDebuggerAsync(UiNode node, DetachBrowserExtensionDebuggerRequest request) 
        {
            bool isIdempotent = false;

            var jsonReq = Serialize(request);
            var jsonRes = await node.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.DetachBrowserExtensionDebugger, jsonReq, isIdempotent);
            var response = Deserialize<DetachBrowserExtensionDebuggerResponse>(jsonRes);
            return response;
        }

        /// <summary>
        /// Same exchange as DetachBrowserExtensionDebuggerAsync, but it uses the
        /// ForceDetachBrowserExtensionDebugger kind and does not pass the idempotence flag.
        /// </summary>
        public static async Task<DetachBrowserExtensionDebuggerResponse> __TestingOnly_Force_DetachBrowserExtensionDebuggerAsync(UiNode node, DetachBrowserExtensionDebuggerRequest request)
        {
            var jsonReq = Serialize(request);
            var jsonRes = await node.ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.ForceDetachBrowserExtensionDebugger, jsonReq);
            var response = Deserialize<DetachBrowserExtensionDebuggerResponse>(jsonRes);
            return response;
        }

        private static string Serialize<T>(T request)
        {
            // A new serializer is built on each call for the static type T.
            var ser = new DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, request);
                // DataContractJsonSerializer writes UTF-8, so the bytes copied out by ToArray are
                // decoded with the same encoding.
                var bytes = ms.ToArray();
                return Encoding.UTF8.GetString(bytes);
            }
        }

        private static T Deserialize<T>(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            // json must not be null, because Encoding.UTF8.GetBytes throws on null; the bytes are
            // read back as UTF-8 JSON and cast to T.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)ser.ReadObject(ms);
            }
        }
    }
}
