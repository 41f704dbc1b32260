/*
 * Records one runtime fault analysis, with its images, findings, analyzer runs, timings and
 * counters, and builds one from a caught exception.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
internal record AnalysisResult
{
    public string Id { get; set; } = Guid.NewGuid().ToString();
    public Models.CollectedImage[] Images { get; set; } = Array.Empty<Models.CollectedImage>();
    public ICollection<Models.AnalysisInformation> AnalysisInformation { get; set; } = [];
    public IList<FaultAnalyzerRun> AnalyzersStatistics { get; set; } = [];
    public TelemetryException? OriginalException { get; set; }
    public TargetAnchorableDto? UserIndicatedTarget { get; set; }
    /// <summary>
    /// Newtonsoft skips the live exception; OriginalException carries its serializable form.
    /// </summary>
    [JsonIgnore] public Exception? Exception { get; set; }
    public bool UserRequestedReportUpload { get; set; } = false;
    public long AnalysisTimeTaken { get; set; }
    public long? RecoveryTimeTaken { get; set; }
    /// <summary>
    /// No initializer, so Counters stays null until assigned, unlike the collections above.
    /// </summary>
    public Dictionary<string, long> Counters { get; set; }

    public static AnalysisResult From(Exception? ex)
    {
        // A null ex leaves both exception properties null, through the ?. call.
        return new()
        {
            Exception = ex,
            OriginalException = ex?.ToTelemetryException()
        };
    }
}
