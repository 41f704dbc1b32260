/*
 * Uploads data collection files by sending each request's stream in an HTTP PUT to a URL that a
 * derived class supplies through GetFileUploadUrlAsync. A derived class must call
 * InitializeInternal first; until then UploadRequestAsync reports NotInitialized. On a 401 or 403
 * response the upload rewinds the stream, asks for a refreshed URL and retries. Exceptions are
 * counted across calls, and three with no success between them disable the client, which is
 * recorded in IsEnabled and DisabledInfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services;

internal abstract partial class DataCollectionUploadClient
{
    /// <summary>
    /// Retries allowed after the first PUT, so one request makes at most three attempts.
    /// </summary>
    private const int MaxRetryCount = 2;

    /// <summary>
    /// Number of exceptions, with no successful upload between them, at which the client disables
    /// itself.
    /// </summary>
    private const int MaxExceptionCount = 3;

    public static readonly KeyValuePair<string, string> MandatoryHeader = new("x-ms-blob-type", "BlockBlob");

    private readonly IHttpClientFactory _httpClientFactory;

    private readonly ITaggedLogger _logger;

    private IHttpClient _uploadHttpClient;

    private int _exceptionCount;

    public bool IsEnabled { get; private set; }

    /// <summary>
    /// Starts with reason Unknown so UploadRequestAsync can tell a never-initialized client from a
    /// disabled one; InitializeInternal sets it to null.
    /// </summary>
    public DataCollectionClientDisabledInfo DisabledInfo { get; private set; } = new()
    {
        Reason = DataCollectionClientDisabledReason.Unknown
    };

    protected DataCollectionUploadClient(IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory)
    {
        _httpClientFactory = httpClientFactory;
        _logger = loggerFactory.Create<DataCollectionUploadClient>();
    }

    /// <summary>
    /// Enables uploads and takes an HTTP client created with the NoAuthorization option.
    /// </summary>
    protected void InitializeInternal()
    {
        IsEnabled = true;
        DisabledInfo = null;
        _uploadHttpClient = _httpClientFactory.Get(HttpClientOptions.NoAuthorization);
        Log("Initialized OK");
    }

    protected async Task<DataCollectionUploadStatus> UploadRequestAsync(IDataCollectionUploadRequest request, CancellationToken token)
    {
        if (!IsEnabled)
        {
            Log("UploadAsync ::: Disabled");
            // Reason Unknown is the state before InitializeInternal and is reported as
            // NotInitialized; a reason set by Disable is reported as Disabled.
            return DisabledInfo?.Reason == DataCollectionClientDisabledReason.Unknown
                ? DataCollectionUploadStatus.NotInitialized
                : DataCollectionUploadStatus.Disabled;
        }
        return await UploadInternalAsync(request, 0, token);
    }

    protected abstract Task<Uri> GetFileUploadUrlAsync(IDataCollectionUploadRequest request, bool refresh, CancellationToken token);

    /// <summary>
    /// Every upload carries the blob type header that the storage requires.
    /// </summary>
    protected virtual void EnsureHeaders(HttpRequestMessage request)
    {
        request.Headers.Add(MandatoryHeader.Key, MandatoryHeader.Value);
    }

    private async Task<DataCollectionUploadStatus> UploadInternalAsync(IDataCollectionUploadRequest request, int retryCount, CancellationToken token)
    {
        try
        {
            // The first attempt, with retryCount 0, asks for the URL without refresh, and every
            // retry asks for a refreshed one.
            var signedUrl = await GetFileUploadUrlAsync(request, refresh: retryCount != 0, token);
            if (signedUrl == null)
            {
                Log($"UploadAsync ::: {nameof(DataCollectionUploadStatus.FailedToRetrieveUploadUrl)}");
                return DataCollectionUploadStatus.FailedToRetrieveUploadUrl;
            }
            var putRequest = new HttpRequestMessage(HttpMethod.Put, signedUrl)
            {
                Content = new StreamContent(request.Stream)
            };
            EnsureHeaders(putRequest);
            var putResponse = await _uploadHttpClient.SendAsync(putRequest, token);
            Log($"UploadAsync {request.FileName} ::: response status code {putResponse.StatusCode}");
            // Example: a 403 at retryCount 0 retries with 1 after 50 ms, then with 2 after 100 ms;
            // a 401 or 403 at retryCount 2 skips this branch, so EnsureSuccessStatusCode throws
            // and the result is UnknownError.
            if (putResponse.StatusCode is 
                HttpStatusCode.Unauthorized or 
                HttpStatusCode.Forbidden 
                && retryCount < MaxRetryCount)
            {
                Log($"{nameof(UploadInternalAsync)} ::: FAILED with {putResponse.StatusCode}");
                var stream = request.Stream;
                // The failed PUT already read the stream, so it must be rewound to send the same
                // content again; a stream that cannot seek ends the upload without a retry.
                if (!stream.CanSeek)
                {
                    return DataCollectionUploadStatus.NonSeekableStream;
                }
                Log($"{nameof(UploadInternalAsync)} ::: RETRY for {request.FileName} with {nameof(retryCount)}={++retryCount}");
                stream.Seek(0, SeekOrigin.Begin);
                // Let's wait a bit and try again
                await Task.Delay(50 * retryCount, token);
                return await UploadInternalAsync(request, retryCount, token); // retry
            }
            putResponse.EnsureSuccessStatusCode();
            // Only a success resets the counter; a missing URL or a non-seekable stream leaves it
            // unchanged.
            _exceptionCount = 0;
            return DataCollectionUploadStatus.Success;
        }
        catch (Exception ex)
        {
            // Every exception, including one from a cancelled Task.Delay, is logged and counted,
            // and the request returns UnknownError.
            Log(ex);
            // If we got N successive exceptions - disable this client
            _exceptionCount++;
            // Equality is enough because a disabled client returns before reaching
            // UploadInternalAsync.
            if (_exceptionCount == MaxExceptionCount)
            {
                Disable(DataCollectionClientDisabledReason.TooManyExceptions, ex: ex);
                Log($"UploadAsync ::: DISABLED due to {_exceptionCount} consecutive exceptions");
            }
        }
        return DataCollectionUploadStatus.UnknownError;
    }

    protected void Disable(
        DataCollectionClientDisabledReason reason,
        string message = null,
        Exception ex = null)
    {
        // Only the first Disable after initialization is recorded, and calls before
        // InitializeInternal do nothing because IsEnabled starts false.
        if (!IsEnabled)
        {
            return;
        }
        IsEnabled = false;
        DisabledInfo = new()
        {
            Reason = reason,
            Exception = ex.ToTelemetryException(),
            Message = message ?? ex?.Message,
        };
    }

    protected void Log(
        Exception ex,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        // The caller attributes fill in the calling file, member and line for the log entry.
        ex.Trace(TraceEventType.Error);
        _logger.Error?.Write(ex.ToString(), filePath, memberName, lineNumber);
    }

    protected void Log(
        string message,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        // Nothing is written when the logger's Debug writer is null.
        _logger.Debug?.Write(message, filePath, memberName, lineNumber);
    }
}
