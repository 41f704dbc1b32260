using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UiPath.Driver.Shared.Logger;

namespace UiPath.SAP
{
    /// <summary>
    /// Indirect access to SAP Logging via API Endpoint over http 
    /// </summary>
    internal class SapLogEndpointWriter : ISapLogMessageWriter
    {
        // dependencies
        private ISapIntegrationApiRunTime _runTimeApi;

        /// <summary>
        /// The same 10 s limit is used separately for the token wait and for the send, so one write
        /// attempt can block for about 20 s, or 40 s with the refresh retry.
        /// </summary>
        private readonly int RESPONSE_TIMEOUT_MS = 10000;
        private bool _isEnabled;
        private string _organizationId = string.Empty;
        private string _tenantKey = string.Empty;
        private string _logEndpointUrl = string.Empty;
        private Func<bool/*isRefreshToken*/,Task<string>> _getAccessToken; 

        /// <summary>
        /// Design Time Ctor
        /// </summary>
        /// <param name="designTimeApi"></param>
        public SapLogEndpointWriter(ISapIntegrationApiDesignTime designTimeApi)
        {
            // The design time instance never sends anything; Write reports success so the queue
            // writer does not retry.
            Log.Info($"New instance for Design Time (Studio)");
            _isEnabled = false;
        }

        /// <summary>
        /// Run Time Ctor
        /// </summary>
        /// <param name="runTimeApi"></param>
        public SapLogEndpointWriter(ISapIntegrationApiRunTime runTimeApi)
        {
            Log.Info($"New instance for Run Time (Robot)");

            // run time api
            _isEnabled = true;
            _runTimeApi = runTimeApi;

            // set http request properties
            _organizationId = _runTimeApi.OrganizationId;
            _tenantKey = _runTimeApi.TenantKey;
            _logEndpointUrl = _runTimeApi.SapLogEndpointUrl;
            _getAccessToken = _runTimeApi.GetSapLogAccessToken;
        }

        /// <summary>
        /// Try send Http Request to the API Endpoint
        /// </summary>
        /// <returns>Response HTTP Status Code comes from the API Endpoint</returns>
        private bool TrySendHttpRequest(bool refreshToken, string logMessage, out HttpStatusCode responseStatusCode)
        {
            // default set
            responseStatusCode = HttpStatusCode.NotFound;

            // Token fetch runs on the thread pool so the synchronous wait below cannot deadlock on
            // a captured context.
            Task<string> tokenTask = Task.Run(async () => _getAccessToken != null ? await _getAccessToken.Invoke(refreshToken) : string.Empty);

            // send request
            using (var request = new HttpRequestMessage(HttpMethod.Post, _logEndpointUrl))
            {
                // prepare http request properties
                request.Content = new StringContent(logMessage);
                request.Headers.Add("X-Org-Id", _organizationId);
                request.Headers.Add("X-Tenant-Id", _tenantKey);

                // confirm we get access token
                try { tokenTask.Wait(RESPONSE_TIMEOUT_MS); } catch (AggregateException) { }
                // A timed-out, faulted or empty token counts as a failed send; reading Result here
                // is safe because it is only touched once the task ran to completion.
                if (tokenTask.Status != TaskStatus.RanToCompletion || string.IsNullOrEmpty(tokenTask.Result))
                {
                    Log.Info($" Error, failed to get valid access token, taskStatus={tokenTask.Status}");
                    return false;
                }
                request.Headers.Authorization = new AuthenticationHeaderValue(scheme: "Bearer", parameter: tokenTask.Result);

                // send the http request to the endpoint service
                using (var httpClient = new HttpClient())
                {
                    // The task is abandoned, not cancelled, on timeout; the request and client are
                    // disposed while it may still be running.
                    var sendTask = httpClient.SendAsync(request);

                    // wait timeout and confirm we got response
                    try { sendTask.Wait(RESPONSE_TIMEOUT_MS); } catch (AggregateException) { }
                    if (sendTask.Status != TaskStatus.RanToCompletion)
                    {
                        Log.Info($"Error, failed to send HTTP Request, taskStatus={sendTask.Status}");
                        return false;
                    }
                        
                    Log.Info($"HTTP Response StatusCode=\"{sendTask.Result.StatusCode} ({sendTask.Result.ReasonPhrase})\"");
                    SapConnectivitySdkBridge.LogSapSDKCheckpoint($"Indirect access {{ HTTP Response StatusCode=\"{sendTask.Result.StatusCode} ({sendTask.Result.ReasonPhrase})\" }} \n");

                    // output result
                    responseStatusCode = sendTask.Result.StatusCode;
                    // True means a response arrived, whatever its status; the caller decides
                    // success from the status code.
                    return true;
                }
            }
        }

        /// <summary>
        /// Indirect access to SAP Logging via API Endpoint over http 
        /// </summary>
        /// <param name="logMessage"></param>
        /// <returns>True if the log received by the endpoint api service</returns>
        public bool Write(string logMessage)
        {
            Log.Info($"Write logMessage=\"{logMessage}\"");

            if (logMessage.Length > 0)
            {
                // The last character is cut, on the assumption the message ends with a line break;
                // a one-character message becomes empty.
                SapConnectivitySdkBridge.LogSapSDKCheckpoint($"Indirect access {{ LogMessage={logMessage.Substring(0,logMessage.Length - 1)} }}\n");
            }
            else
            {
                SapConnectivitySdkBridge.LogSapSDKCheckpoint($"Indirect access {{ LogMessage={logMessage} }}\n");
            }

            // run time api must be valid
            if (!_isEnabled)
            {
                Log.Info($"Early exit, SAP Endpoint Logging is disabled");
                // Reporting success while disabled makes the queue count the message as written.
                return true;
            }
               
            // send request to the endpoint api
            bool isSucceeded = TrySendHttpRequest(refreshToken: false, logMessage, out var statusCode);
            if (!isSucceeded)
            {
                return false;
            }

            // check if the access token is correct and got unAuthorized response
            // then try to retry and refresh authentication token
            if (statusCode == HttpStatusCode.Unauthorized)
            {
                Log.Info($"Unauthorized Error, retry to generate a new token.");
                isSucceeded = TrySendHttpRequest(refreshToken: true, logMessage, out statusCode);
                return isSucceeded && statusCode == HttpStatusCode.OK;
            }

            // if we reach here the http status code must be OK
            return statusCode == HttpStatusCode.OK;
        }
    }
}
