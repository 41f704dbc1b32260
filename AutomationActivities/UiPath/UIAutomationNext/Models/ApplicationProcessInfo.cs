using System.Collections.Generic;
using System.Diagnostics;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Keeps a set of process ids, with the first one given at construction.
    /// </summary>
    internal class ApplicationProcessInfo : IApplicationProcessInfo
    {
        private readonly List<int> _processIds = new List<int>();

        public ApplicationProcessInfo(int processId)
        {
            AddProcessId(processId);
        }

        /// <summary>
        /// The live list is exposed read-only, so ids added later show through.
        /// </summary>
        public IReadOnlyCollection<int> ProcessIds => _processIds;

        public bool IncludeChildProcesses { get; set; }

        /// <summary>
        /// Duplicates are skipped, so every id appears once, in the order it was added.
        /// </summary>
        public void AddProcessId(int processId)
        {
            if (!_processIds.Contains(processId))
            {
                _processIds.Add(processId);
            }
        }

        public static ApplicationProcessInfo FromCurrentProcess(bool includeChildProcesses = false)
        {
            // The Process object is disposed straight away, and only its id is kept.
            using var process = Process.GetCurrentProcess();
            return new ApplicationProcessInfo(process.Id) { IncludeChildProcesses = includeChildProcesses };
        }
    }
}
