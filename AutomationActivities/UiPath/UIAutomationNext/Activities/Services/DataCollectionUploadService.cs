/*
 * Buffers data-collection uploads (images, files and caller-built requests) and sends them through
 * an upload client, mostly from a dedicated background thread. A derived class supplies the client
 * and save folder and must call Initialize; until it succeeds, and once a flush is requested, the
 * add and upload methods return false or do nothing. Producers put items on a concurrent queue and
 * signal an event; the worker drains the queue, uploading either a stream in memory or a file
 * saved to disk, and updates per-file-type telemetry counters. FlushAsync stops intake, wakes the
 * worker for a final drain and completes when the worker releases a semaphore on exit.
 */
using FileType = UiPath.UIAutomationNext.Models.DataCollectionFileTypes;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services;

internal abstract class DataCollectionUploadService : IDataCollectionUploadService
{
    /// <summary>
    /// Images stay in memory only while fewer than this many items are queued; with 10 already
    /// queued, 10 &lt; 10 is false, so the next image is written to disk first.
    /// </summary>
    private const int MaxInMemoryImages = 10;
    /// <summary>
    /// Once this many disk saves have thrown, SaveToDiskAndAddToQueue drops further images without
    /// trying to save them.
    /// </summary>
    private const int MaxSaveToDiskFailures = 5;
    /// <summary>
    /// AddToQueue checks with "greater than" before incrementing, so with 20 queued one more item
    /// is still accepted (making 21) and only the next is rejected.
    /// </summary>
    private const int MaxQueueSize = 20;

    private readonly IFileSystemService _fileSystemService;
    private readonly IEnvironmentService _environmentService;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Set only when the upload client was enabled during Initialize; CanAcceptRequests and
    /// FlushAsync test it first.
    /// </summary>
    private bool _isInitialized;

    /// <summary>
    /// Set by AddToQueue and FlushAsync to wake the worker, which resets it after each wake-up.
    /// </summary>
    private ManualResetEventSlim _eventSlim;
    /// <summary>
    /// Starts at zero with a maximum of one: FlushAsync waits on it, and the worker releases it
    /// once, in its finally block, when it exits.
    /// </summary>
    private SemaphoreSlim _flushSemaphoreSlim;
    private CancellationTokenSource _tokenSource;
    private CancellationToken _token;
    /// <summary>
    /// Changed with Interlocked but read without a lock for the size checks and log messages.
    /// </summary>
    private int _queueSize;
    private bool _isDisposed;
    /// <summary>
    /// Only ever set to true: it blocks new requests through CanAcceptRequests and ends the worker
    /// loop after the current drain.
    /// </summary>
    private bool _isFlushRequested;

    /// <summary>
    /// Taken from an environment flag; it sends every image to disk, lets CanAcceptRequests return
    /// true even when the client is disabled, and keeps image files on disk after upload.
    /// </summary>
    private bool _forceImagesToDisk;
    private int _saveToDiskFailures;
    private ConcurrentQueue<QueueItem> _queue;
    private DataCollectionTelemetryStats _telemetryStats;
    private IDataCollectionUploadClient _uploadClient;

    /// <summary>
    /// A queued unit of work; a non-empty FilePath means the worker uploads from that file and
    /// ignores the request's stream.
    /// </summary>
    private class QueueItem
    {
        public IDataCollectionUploadRequest UploadRequest { get; init; }
        public string FilePath { get; init; }
    }

    protected DataCollectionUploadService(IFileSystemService fileSystemService, IEnvironmentService environmentService, ITaggedLoggerFactory loggerFactory)
    {
        _fileSystemService = fileSystemService;
        _environmentService = environmentService;
        _logger = loggerFactory.Create<DataCollectionUploadService>();
    }

    /// <summary>
    /// Used only when UploadClientFactory is null or returns null.
    /// </summary>
    protected abstract IDataCollectionUploadClient GetUploadClient();
    protected abstract string GetSaveFolderPath();

    /// <summary>
    /// Static, so one factory set here applies to every instance that initializes afterwards.
    /// </summary>
    internal static Func<IDataCollectionUploadClient> UploadClientFactory { get; set; }
    public bool IsInitialized => _isInitialized;
    public string SaveFolderPath { get; private set; }

    /// <summary>
    /// Enqueues rather than uploads; a false result means the service is not accepting requests,
    /// the request was null or the queue was full.
    /// </summary>
    public Task<bool> AddToQueueAsync(IDataCollectionUploadRequest request, CancellationToken token)
    {
        if (!CanAcceptRequests())
        {
            return Task.FromResult(false);
        }
        if (request == null)
        {
            return Task.FromResult(false);
        }
        UpdateTotal(request.FileType);
        return Task.FromResult(AddToQueue(request));
    }

    /// <summary>
    /// Uploads on the caller's task without queueing; the request's stream is disposed afterwards
    /// whatever the outcome.
    /// </summary>
    public async Task<bool> UploadAsync(IDataCollectionUploadRequest request, CancellationToken token)
    {
        if (!CanAcceptRequests())
        {
            return false;
        }
        Log($"UploadRequestAsync {request.FileName}");
        UpdateTotal(request.FileType);
        return await UploadMemoryStreamInternalAsync(request, token);
    }

    /// <summary>
    /// Returns null before Initialize has created a client.
    /// </summary>
    public Task<string> GetStorageProviderUrlAsync()
    {
        if (_uploadClient == null)
        {
            return Task.FromResult((string)null);
        }
        return _uploadClient.GetStorageProviderUrlAsync();
    }

    /// <summary>
    /// Deletes the disk files of items still queued without uploading them; queued in-memory items
    /// are simply dropped.
    /// </summary>
    public void Cleanup()
    {
        if (_queue == null)
        {
            return;
        }
        Log($"Cleanup with remaining queue items {_queueSize}");
        while (_queue.TryDequeue(out var queueItem))
        {
            TryDeleteFile(queueItem?.FilePath);
        }
    }

    /// <summary>
    /// Returns a copy of the stats; if none exist (Initialize stopped because the client was
    /// disabled) but a disable reason is set, an empty stats object is returned so the reason still
    /// gets reported.
    /// </summary>
    public DataCollectionTelemetryStats GetTelemetryStats()
    {
        var result = _telemetryStats?.Clone();
        if (result == null)
        {
            if (_uploadClient?.DisabledInfo != null && _uploadClient.DisabledInfo.Reason != DataCollectionClientDisabledReason.None)
            {
                result = new DataCollectionTelemetryStats();
            }
        }
        if (result != null)
        {
            result.ClientDisabledInfo = _uploadClient.DisabledInfo;
        }
        return result;
    }

    /// <summary>
    /// Can be called repeatedly: if the client is disabled, it returns before setting
    /// _isInitialized, so a later call builds a new client and tries again.
    /// </summary>
    protected void Initialize()
    {
        Log("Initialize");
        if (_isInitialized)
        {
            return;
        }

        _uploadClient = UploadClientFactory?.Invoke() ?? GetUploadClient();
        if (!_uploadClient.IsEnabled)
        {
            Log("Initialize ::: upload client not enabled - abort initialize");
            return;
        }

        _isInitialized = true;

        SaveFolderPath = GetSaveFolderPath();
        _fileSystemService.CreateDirectory(SaveFolderPath);
        Log($"Initialize ::: created folder {SaveFolderPath}");

        // When this flag is on, every image goes through SaveToDiskAndAddToQueue, and those files
        // are not deleted after upload.
        if (_environmentService.IsEnabled("UIPATH_UIA_DATA_COLLECTION_SS_DISK"))
        {
            Log("Initialize ::: UIPATH_UIA_DATA_COLLECTION_SS_DISK is TRUE");
            _forceImagesToDisk = true;
        }

        _queue = new ConcurrentQueue<QueueItem>();
        _eventSlim = new ManualResetEventSlim();
        _tokenSource = new CancellationTokenSource();
        _token = _tokenSource.Token;
        _flushSemaphoreSlim = new SemaphoreSlim(0, 1);

        _telemetryStats = new DataCollectionTelemetryStats();

        // A background thread, so it does not keep the process alive; ThreadRunner is async void,
        // so after its first real await it continues on pool threads.
        var thread = new Thread(ThreadRunner) { IsBackground = true, Name = "DataCollectionUploadService" };
        thread.Start();
    }

    /// <summary>
    /// The image is disposed by whichever path handles it, so the caller must not use it after this
    /// call.
    /// </summary>
    protected Task AddImageToQueueAsync(string fileName, Image img, string folder)
    {
        if (!CanAcceptRequests() || img == null)
        {
            return Task.CompletedTask;
        }

        UpdateTotal(FileType.Image);

        if (_queueSize < MaxInMemoryImages && !_forceImagesToDisk)
        {
            AddImageDirectlyToQueue(fileName, img, folder);
            return Task.CompletedTask;
        }
        // Saving to disk runs on a pool task, so the caller does not wait for the PNG encoding.
        return Task.Run(() => SaveToDiskAndAddToQueue(fileName, img, folder), _token);
    }

    /// <summary>
    /// Sent straight to the client, not queued; as FileType.File, the file is not deleted
    /// afterwards.
    /// </summary>
    protected async Task UploadFileAsync(string filePath, string folder, CancellationToken token)
    {
        if (!CanAcceptRequests())
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(filePath))
        {
            return;
        }
        Log($"UploadFileAsync {filePath}");
        UpdateTotal(FileType.File);
        await UploadFileInternalAsync(filePath, FileType.File, folder, token);
    }

    /// <summary>
    /// Each accepted request adds one to Total for its file type before it is queued or uploaded.
    /// </summary>
    void UpdateTotal(string fileType)
    {
        var t = GetTelemetry(fileType);
        t.Total += 1;
    }

    private DataCollectionTelemetryByFileType GetTelemetry(string fileType)
    {
        return _telemetryStats[fileType];
    }

    /// <summary>
    /// Returns at once if not initialized, the client is disabled, or a flush was already
    /// requested, so only the first caller waits for the drain.
    /// </summary>
    public Task FlushAsync(CancellationToken token)
    {
        if (!_isInitialized)
        {
            return Task.CompletedTask;
        }
        if (!_uploadClient.IsEnabled)
        {
            return Task.CompletedTask;
        }
        if (_isFlushRequested)
        {
            return Task.CompletedTask;
        }
        Log($"FlushAsync START with remaining queue items {_queueSize}");
        _isFlushRequested = true;
        _eventSlim.Set();

        try
        {
            return _flushSemaphoreSlim.WaitAsync(token);
        }
        finally
        {
            // Written as soon as the wait task is returned, before the worker has finished
            // draining.
            Log($"FlushAsync END with remaining queue items {_queueSize}");
        }
    }

    /// <summary>
    /// ToStream converts the image; a null stream means nothing is queued. The stream passes to the
    /// request and is disposed after upload.
    /// </summary>
    private void AddImageDirectlyToQueue(string fileName, Image img, string folder)
    {
        Log($"AddImageDirectlyToQueue: {fileName}");
        try
        {
            var stream = img.ToStream();
            if (stream == null)
            {
                return;
            }
            var fr = new DataCollectionUploadRequest
            {
                FileName = fileName,
                Stream = stream,
                FileType = FileType.Image,
                Folder = folder
            };
            AddToQueue(fr);
        }
        catch (Exception ex)
        {
            Log(ex);
        }
        finally
        {
            img.Dispose();
        }
    }

    /// <summary>
    /// filePath is passed so that a rejected item saved to disk has its file deleted instead of
    /// being left behind.
    /// </summary>
    private bool AddToQueue(IDataCollectionUploadRequest request, string filePath = null)
    {
        Log($"AddToQueue: {request.FileName}");
        if (_queueSize > MaxQueueSize)
        {
            var t = GetTelemetry(request.FileType);
            t.RejectedByQueueSizeExceeded += 1;
            Log($"AddToQueue: REJECTED {request.FileName} - queue size exceeded");
            TryDeleteFile(filePath);
            return false;
        }
        // Incremented before the item becomes visible, so the worker's decrement after dequeuing
        // always follows it.
        Interlocked.Increment(ref _queueSize);
        try
        {
            _queue.Enqueue(new QueueItem
            {
                FilePath = filePath,
                UploadRequest = request
            });
            _eventSlim.Set();
            return true;
        }
        catch (Exception ex)
        {
            Log(ex);
        }
        return false;
    }

    /// <summary>
    /// Saves the image as a PNG named fileName in SaveFolderPath; any exception is counted as a
    /// save failure toward MaxSaveToDiskFailures.
    /// </summary>
    private void SaveToDiskAndAddToQueue(string fileName, Image img, string folder)
    {
        try
        {
            Log($"SaveToDiskAndAddToQueue: {fileName}");
            if (_saveToDiskFailures >= MaxSaveToDiskFailures)
            {
                Log($"SaveToDiskAndAddToQueue: {fileName} EXIT - number of failures exceeded");
                return;
            }
            string filePath = Path.Combine(SaveFolderPath, fileName);
            img.Save(filePath, ImageFormat.Png);
            var t = GetTelemetry(FileType.Image);
            t.SavedToDisk += 1;
            // Stream.Null is only a placeholder: the worker sees FilePath and opens the file
            // instead.
            AddToQueue(new DataCollectionUploadRequest
            {
                FileName = fileName,
                FileType = FileType.Image,
                Folder = folder,
                Stream = Stream.Null
            }, filePath);
        }
        catch (Exception ex)
        {
            Log(ex);
            var t = GetTelemetry(FileType.Image);
            t.SaveToDiskFailed += 1;
            _saveToDiskFailures += 1;
        }
        finally
        {
            img.Dispose();
        }
    }

    /// <summary>
    /// Cancelling the token makes the worker's Wait throw, so the worker ends through a catch block
    /// and releases the flush semaphore.
    /// </summary>
    public void Dispose()
    {
        if (_isDisposed)
        {
            return;
        }
        _isDisposed = true;
        _eventSlim?.Dispose();
        _tokenSource?.CancelAsync();
    }

    /// <summary>
    /// Loop: wait for a signal, reset it, stop if cancelled or disposed, then drain the queue.
    /// Errors for one item are logged and draining goes on; after a flush request the loop ends
    /// once that drain is done.
    /// </summary>
    private async void ThreadRunner()
    {
        Log("ThreadRunner ::: STARTED");
        try
        {
            do
            {
                _eventSlim?.Wait(_token);
                // Items queued during a drain set the event again, so the next Wait returns at
                // once and picks up anything added after the drain.
                _eventSlim?.Reset();
                if (_token.IsCancellationRequested || _isDisposed)
                {
                    return;
                }

                while (_queue.TryDequeue(out var queueItem))
                {
                    Interlocked.Decrement(ref _queueSize);

                    try
                    {
                        var uploadRequest = queueItem.UploadRequest;
                        // Disk-saved items carry a path; in-memory items carry their own stream.
                        if (!string.IsNullOrWhiteSpace(queueItem.FilePath))
                        {
                            await UploadFileInternalAsync(queueItem.FilePath, uploadRequest.FileType, uploadRequest.Folder, _token);
                        }
                        else
                        {
                            await UploadMemoryStreamInternalAsync(queueItem.UploadRequest, _token);
                        }

                        if (_token.IsCancellationRequested)
                        {
                            return;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        Log("ThreadRunner ::: CANCELED");
                    }
                    catch (Exception ex)
                    {
                        Log(ex);
                    }
                    Log($"ThreadRunner ::: remaining queue items {_queueSize}");
                }
            } while (!_isDisposed && !(_token.IsCancellationRequested || _isFlushRequested));
        }
        catch (OperationCanceledException)
        {
            Log("ThreadRunner ::: CANCELED");
        }
        catch (Exception ex)
        {
            Log(ex);
        }
        finally
        {
            _flushSemaphoreSlim.Release();
            Log($"ThreadRunner ::: ENDED with _isFlushRequested = {_isFlushRequested}");
        }
    }

    /// <summary>
    /// The position is reset to 0 because the stream may have just been written. UploadedBytes
    /// grows by the stream length only when the status is Uploaded. The stream is always disposed.
    /// </summary>
    private async Task<bool> UploadMemoryStreamInternalAsync(IDataCollectionUploadRequest uploadRequest, CancellationToken token)
    {
        var ms = uploadRequest.Stream;
        try
        {
            ms.Position = 0;
            Log($"UploadMemoryStreamInternalAsync: {uploadRequest.FileName}");
            var uploadStatus = await _uploadClient.UploadAsync(uploadRequest, token);
            Log($"UploadMemoryStreamInternalAsync: {uploadRequest.FileName}, uploadStatus: {uploadStatus}");

            if (uploadStatus == DataCollectionUploadStatus.Uploaded)
            {
                _telemetryStats.UploadedBytes += ms.Length;
                GetTelemetry(uploadRequest.FileType).Uploaded += 1;
            }
            else
            {
                GetTelemetry(uploadRequest.FileType).UploadFailed += 1;
            }

            return (uploadStatus == DataCollectionUploadStatus.Uploaded);
        }
        catch (Exception ex)
        {
            Log(ex);
            GetTelemetry(uploadRequest.FileType).UploadFailed += 1;
        }
        finally
        {
            ms.Dispose();
        }
        return false;
    }

    /// <summary>
    /// Opens the file and reuses the stream upload path; if the file cannot be opened, the
    /// exception is only logged and no UploadFailed count is added.
    /// </summary>
    private async Task UploadFileInternalAsync(string filePath, string fileType, string folder, CancellationToken token)
    {
        try
        {
            var fi = new FileInfo(filePath);
            using var ms = File.OpenRead(filePath);
            Log($"UploadFileInternalAsync: {fi.Name}");
            var r = new DataCollectionUploadRequest
            {
                FileName = fi.Name,
                FileType = fileType,
                Folder = folder,
                Stream = ms
            };
            await UploadMemoryStreamInternalAsync(r, token);
        }
        catch (Exception ex)
        {
            Log(ex);
        }
        finally
        {
            // Temporary image files are removed whether or not the upload worked; in forced-disk
            // mode, and for FileType.File, files are kept.
            if (fileType == FileType.Image && !_forceImagesToDisk)
            {
                TryDeleteFile(filePath);
            }
        }
    }
    /// <summary>
    /// A null or blank path means the item was never saved to disk, so there is nothing to delete.
    /// </summary>
    private void TryDeleteFile(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath))
        {
            return;
        }
        var result = _fileSystemService.TryDeleteFile(filePath);
        Log($"TryDeleteFile ::: {filePath} -> {result}");
    }

    /// <summary>
    /// The caller-info attributes fill in the calling file, member and line, so log entries point
    /// to the call site rather than here.
    /// </summary>
    private void Log(Exception ex, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0)
    {
        ex.Trace(System.Diagnostics.TraceEventType.Error);
        _logger.Error?.Write(ex.ToString(), filePath, memberName, lineNumber);
    }

    private void Log(string message, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0)
    {
        _logger.Debug?.Write(message, filePath, memberName, lineNumber);
    }

    /// <summary>
    /// The checks run in order: not initialized or flush requested means false; forced disk mode
    /// means true even if the client is disabled; otherwise the result follows the client's
    /// IsEnabled.
    /// </summary>
    protected bool CanAcceptRequests()
    {
        if (!_isInitialized)
        {
            return false;
        }
        if (_isFlushRequested)
        {
            return false;
        }
        if (_forceImagesToDisk)
        {
            return true;
        }
        return _uploadClient?.IsEnabled == true;
    }
}
