/*
 * Appends log messages to one file that several processes share, holding a named mutex around each
 * write and trimming the file from the front once it reaches a size cap. Write waits up to two
 * seconds for the mutex and creates the directory if needed. It then appends the message's UTF-8
 * bytes and calls Cleanup on the same open stream. Cleanup drops a leading chunk of bytes, ending
 * the cut at a line break when one follows, and moves the rest to the start of the file. Write
 * logs any failure and returns false instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using UiPath.Driver.Shared.Logger;

namespace UiPath.SAP
{
    internal class SapLogFileWriter : ISapLogMessageWriter
    {
        // must be the same as in UiPath.Studio.SapProxyActivity, which is used at design time
        private static string _mutexGuid = @"Local\SAPSDK_syncro_{1D550048-8F00-4398-AB9E-1D3BE72B68EF}";
        /// <summary>
        /// Milliseconds that Write waits for the mutex before it gives up and returns false.
        /// </summary>
        private static int _logMutexWaitTimeout = 2000;//ms

        // Note, there might be several process executing the log file write operation
        // each process trying to acquire the mutex, to do it one by one
        private static Mutex _fileLoggerMutex = new Mutex(false, _mutexGuid);

        public const long DefaultMaxFileSizeInBytes = 10 * 1024 * 1024L; // 10 MB
        public const long DefaultObsoleteChunkSize = 1024 * 1024L; // 1 MB

        private string _filePath;
        private long _maxFileSize;
        private long _obsoleteChunkSize;

        public SapLogFileWriter(string filePath, long maxFileSize = DefaultMaxFileSizeInBytes, long obsoleteChunkSize = DefaultObsoleteChunkSize)
        {
            _filePath = filePath;
            _maxFileSize = maxFileSize;
            _obsoleteChunkSize = obsoleteChunkSize;

            // The maximum size must be positive, and the chunk must be between 1 and half the
            // maximum. With the defaults, about 1 MB of a 10 MB file is dropped per trim.
            if (_obsoleteChunkSize > _maxFileSize/2 || _obsoleteChunkSize <= 0 || maxFileSize <= 0)
            {
                throw new ArgumentException("Obsolete chunk size must be less than half of maximum log file size.");
            }
        }

        /// <summary>
        /// Returns the shared mutex name so other code can open the same mutex and take turns with
        /// these writes.
        /// </summary>
        public static string SapLogMutexName
        {
            get { return _mutexGuid; }
        }

        private FileStream CreateLogStream()
        {
            // ReadWrite access lets the one stream append the message and then read back and
            // rewrite the file in Cleanup.
            return new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        }

        private void Cleanup(FileStream fileStream)
        {
            var fileInfo = new FileInfo(_filePath);
            // Below the cap the file is left as it is; trimming starts once the length reaches the
            // maximum.
            if (fileInfo.Length < _maxFileSize)
            {
                return;
            }

            fileStream.Seek(_obsoleteChunkSize, SeekOrigin.Begin);

            // Starting at the chunk offset, bytes are read up to and including the next newline
            // (byte 10), so the kept part begins on a whole line.
            int curByte = -1;
            do
            {
                curByte = fileStream.ReadByte();
            } while (curByte != -1 && curByte != 10);

            long readingStart = fileStream.Position;

            // With no newline after the offset, the cut falls exactly at the chunk size. Example:
            // chunk 1,048,576 with a newline 20 bytes later gives a readingStart of 1,048,597.
            if (curByte == -1)
            {
                readingStart = _obsoleteChunkSize;
            }

            byte[] bytes = new byte[fileStream.Length - readingStart];

            fileStream.Seek(readingStart, SeekOrigin.Begin);

            fileStream.Read(bytes, 0, bytes.Length);

            // The kept bytes are copied to offset 0, and SetLength then drops the stale tail.
            fileStream.Seek(0, SeekOrigin.Begin);

            fileStream.Write(bytes, 0, bytes.Length);

            fileStream.SetLength(bytes.Length);
        }

        public bool Write(string logMessage)
        {
            bool hasMutex = false;
            try
            {
                try
                {
                    if (_fileLoggerMutex.WaitOne(_logMutexWaitTimeout))
                    {
                        hasMutex = true;
                    }
                    else
                    {
                        Log.Warning("Cannot acquire sap log mutex.");
                        return false;
                    }
                }
                catch (AbandonedMutexException exc)
                {
                    // After this exception the mutex is owned by this thread, so it is marked as
                    // held and released in finally.
                    Log.Error($"Mutex was abandoned: {exc.Message}");
                    hasMutex = true;
                }

                // Only the parent directory is created here; OpenOrCreate makes the file itself.
                if (!File.Exists(_filePath))
                {
                    var directoryPath = Path.GetDirectoryName(_filePath);

                    if (directoryPath != null)
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                }

                using (var fileStream = CreateLogStream())
                {
                    fileStream.Seek(0, SeekOrigin.End);

                    var logMsgAsBytes = Encoding.UTF8.GetBytes(logMessage);

                    // A message larger in UTF-8 bytes than the chunk size is rejected before any
                    // byte is written, and the catch below turns that into false.
                    if(logMsgAsBytes.Length > _obsoleteChunkSize)
                    {
                        throw new ArgumentException($"Log message size to large. There must be at most {_obsoleteChunkSize} bytes.");
                    }                        

                    fileStream.Write(logMsgAsBytes, 0, logMsgAsBytes.Length);

                    // Trimming happens while the mutex is still held, so other writers using the
                    // same mutex name never see a half-moved file.
                    Cleanup(fileStream);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                return false;
            }
            finally
            {
                // The release happens only when the mutex is owned, because releasing a mutex this
                // thread does not hold throws.
                if (hasMutex)
                {
                    _fileLoggerMutex.ReleaseMutex();
                }
            }
        }
    }
}
