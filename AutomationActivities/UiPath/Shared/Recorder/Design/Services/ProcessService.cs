using System;
using System.Diagnostics;
using UiPath.Shared.Recorder.Design.Services.Contracts;

namespace UiPath.Shared.Recorder.Design.Services
{
    internal class ProcessService : IProcessService
    {
        /// <summary>Starts the program or opens the document; false when that fails.</summary>
        public bool LaunchProcess(string filePath, string arguments = null)
        {
            try
            {
                // Shell execute lets documents open in their associated program. Start can return
                // null when no new process is started, and only a returned handle is disposed.
                Process.Start(new ProcessStartInfo(filePath, arguments ?? string.Empty) { UseShellExecute = true })?.Dispose();
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }
    
        public string GetCurrentProcess()
        {
            using var process = Process.GetCurrentProcess();
            return process.ProcessName;
        }

        public bool TryGetProcessVersion(int processId, out string productVersion)
        {
            productVersion = null;
            try
            {
                // GetProcessById throws when no such process exists. MainModule can throw when
                // access is denied. Both paths end in the catch.
                using var process = Process.GetProcessById(processId);
                productVersion = process.MainModule?.FileVersionInfo.ProductVersion;
                return productVersion != null;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }
    }
}
