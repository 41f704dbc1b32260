using System;
using System.Collections.Concurrent;
using System.Threading;
using UiPath.Driver.Shared;
using UiPath.Driver.Shared.Logger;

namespace UiPath.SAP
{
    /// <summary>
    /// Class to write log messages to the destination in background (another thread) via blocking queue.
    /// </summary>
    internal class SapLogQueueWriter : DisposableBaseThreadSafe
    {
        /// <summary>
        /// The queue is unbounded, so Add never blocks for capacity; messages are taken in FIFO
        /// order by the single writer thread.
        /// </summary>
        private readonly BlockingCollection<string> _logsQueue = new BlockingCollection<string>(new ConcurrentQueue<string>());
        private readonly Thread _writerThread;
        private readonly CancellationTokenSource _ctSource = new CancellationTokenSource();
        private int _writeCount;
        private readonly object _writeCountLocker = new object();

        /// <summary>
        /// Write Operations count
        /// </summary>
        public int Count
        {
            get { return ExecuteSafeIfDisposed(0, () => _logsQueue.Count); }
        }

        /// <summary>
        /// Write Counter
        /// </summary>
        public int WriteCount
        {
            get
            {
                lock (_writeCountLocker)
                {
                    return _writeCount;
                }
            }
        }

        /// <summary>
        /// Constructor and Init Method for Queue and Thread
        /// </summary>
        public SapLogQueueWriter(ISapLogMessageWriter messageWriter, int retryCountMax, int retryIntervalMs)
        {
            // The thread gets the instance as a parameter; it reads the queue, token and counter
            // through it for its whole life, so none of these may be replaced after construction.
            _writerThread = new Thread(() => RunWriterThread(messageWriter, retryCountMax, retryIntervalMs, this));
            _writerThread.Name = "SapLogQueueWriterThread";
            // As a background thread it does not keep the process alive; messages still queued at
            // process exit are lost unless Dispose runs first.
            _writerThread.IsBackground = true;
            _writerThread.Start();
        }

        /// <summary>
        /// Log if someone call a method when the queue object is disposed already
        /// </summary>
        protected override void OnObjectDisposed()
        {
            Log.Warning("Cannot perform operation, SapLogQueueWriter instance is disposed");
        }

        /// <summary>
        /// Release Resourcs
        /// </summary>
        protected override void DisposeImpl()
        {
            Log.Info("Send cancellation signal to writer thread and wait to finish");

            // Order matters: CompleteAdding first so no new message slips in, then Cancel to wake
            // Take, then Join before disposing the token source and queue the thread still uses.
            _logsQueue.CompleteAdding();
            _ctSource.Cancel();
            _writerThread.Join();
            _ctSource.Dispose();
            _logsQueue.Dispose();

            Log.Info("Exit");
        }

        /// <summary>
        /// Thread safe API queue to write message to the destination
        /// </summary>
        public void Add(string logMessage)
        {
            ExecuteSafeIfDisposed(() =>
            {
                try
                {
                    Log.Info("Add log message to queue");
                    // Once disposal has started this throws (completed adding or cancelled), and
                    // the message is dropped with only an Info entry.
                    _logsQueue.Add(logMessage, _ctSource.Token);
                }
                catch (Exception e)
                {
                    Log.Info($"Cannot add log message to queue, exception: {e.Message}");
                }
            });
        }

        /// <summary>
        /// Thread Function to write messages in the other thread and specific messages via specific writer
        /// Note: The main purposs of the usage of another thread is to handle possbile blocking behavior calls
        /// </summary>
        /// <param name="messageWriter"></param>
        /// <param name="retryCountMax"></param>
        /// <param name="retryIntervalMs"></param>
        /// <param name="_this"></param>
        private static void RunWriterThread(ISapLogMessageWriter messageWriter, int retryCountMax, int retryIntervalMs, SapLogQueueWriter _this)
        {
            Log.Info("Start Log Queue Writer Thread");
            // Cancellation ends the loop even when messages remain; pending ones are discarded
            // below, not written.
            while (!_this._ctSource.Token.IsCancellationRequested)
            {
                try
                {
                    // get next message from queue
                    string logMessage = _this._logsQueue.Take(_this._ctSource.Token);

                    // request writer interface to send log message
                    for (int attempt = 0; attempt < retryCountMax; attempt++)
                    {
                        bool isSuccessful = messageWriter.Write(logMessage);
                        // The attempt number is zero-based, so with retryCountMax 3 the log shows
                        // #0/3 to #2/3.
                        Log.Info($"Log Message write attempt #{attempt}/{retryCountMax} succeeded={isSuccessful}");                                                                     

                        if (isSuccessful)
                        {
                            lock (_this._writeCountLocker)
                            {
                                _this._writeCount++;
                            }                            
                        }

                        if (isSuccessful)
                            break; // no need for retry, we already succeed to send log message

                        // Sleeping is skipped after the last attempt and on cancellation, so
                        // shutdown waits at most one write call, not a full retry interval.
                        if (_this._ctSource.Token.IsCancellationRequested || attempt + 1 == retryCountMax)
                            break; // no retry circle needed, since we cannot send log message

                        // add retry interval to balance cpu usage
                        Thread.Sleep(retryIntervalMs);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    Log.Info($"Log Writer Thread Cancellation Request Exception: {ex.Message}");
                }
                catch (Exception ex)
                {
                    // Any exception from the writer abandons the current message without further
                    // retries; the loop goes on with the next one.
                    Log.Info($"Log Writer Thread Exception: {ex.Message}");
                }
            }

            Log.Info($"Log Writer Thread Main Loop Exit, isCancellationRequested={_this._ctSource.Token.IsCancellationRequested}");
            // The queue is drained only when adding was completed, which Dispose does before
            // cancelling; the count is snapshotted so no loop can run forever.
            if(_this._logsQueue.IsAddingCompleted)
            {
                int count = _this._logsQueue.Count;
                for (int i = count; i > 0; --i)
                {
                    _this._logsQueue.TryTake(out string _);
                }
            }
            Log.Info($"Log Writer Thread Exit, logsQueue Count={_this._logsQueue.Count} IsAddingCompleted={_this._logsQueue.IsAddingCompleted}");
        }
    }
}
