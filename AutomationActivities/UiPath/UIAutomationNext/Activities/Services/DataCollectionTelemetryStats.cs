using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// What became of the collected files of a job, by kind of file, and how many bytes were uploaded.
/// </summary>
internal class DataCollectionTelemetryStats
{
    public Dictionary<string, DataCollectionTelemetryByFileType> FileTypes { get; private set; } = new();

    public long UploadedBytes { get; set; }

    public DataCollectionClientDisabledInfo ClientDisabledInfo { get; set; }

    /// <summary>
    /// The counters of a kind of file, started at zero on first use.
    /// </summary>
    public DataCollectionTelemetryByFileType this[string fileType]
    {
        get
        {
            lock (FileTypes)
            {
                if (!FileTypes.TryGetValue(fileType, out var telemetry))
                {
                    FileTypes[fileType] = telemetry = new DataCollectionTelemetryByFileType();
                }

                return telemetry;
            }
        }
    }

    public DataCollectionTelemetryStats Clone()
    {
        lock (FileTypes)
        {
            var clone = (DataCollectionTelemetryStats)MemberwiseClone();
            clone.FileTypes = FileTypes.ToDictionary(kv => kv.Key, kv => kv.Value.Clone());
            return clone;
        }
    }
}
