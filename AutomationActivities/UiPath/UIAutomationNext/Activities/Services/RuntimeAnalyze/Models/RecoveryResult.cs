
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// Captures whether all detections have been recovered
/// </summary>
internal readonly struct RecoveryResult
{
    /// <summary>
    /// Keyed by detection; a later update for the same detection overwrites its earlier state.
    /// </summary>
    private readonly Dictionary<DetectionBase, bool> _recoveryState;
    /// <summary>
    /// Holds a type only for detections marked recovered, and a later failed update does not remove
    /// it.
    /// </summary>
    private readonly Dictionary<DetectionBase, InterferenceRecoverType> _recoveryType;

    public RecoveryResult()
    {
        _recoveryState = new();
        _recoveryType = new();
    }

    /// <summary>
    /// Seeds every detection as not recovered, so HasTriedRecovery is true as soon as any detection
    /// is passed in.
    /// </summary>
    public RecoveryResult(IEnumerable<DetectionBase> detections)
    {
        _recoveryState = new();
        _recoveryType = new();
        UpdateRecovery(detections, false, InterferenceRecoverType.Unknown);
    }

    public void UpdateRecovery(DetectionBase detection, bool recovered, InterferenceRecoverType recoverType)
    {
        _recoveryState[detection] = recovered;

        if (recovered)
        {
            _recoveryType[detection] = recoverType;
        }
    }

    /// <summary>
    /// True once any detection was recorded, recovered or not.
    /// </summary>
    public bool HasTriedRecovery => _recoveryState.Any();

    public bool RecoveredCompletely()
    {
        return AllRecovered(null);
    }

    /// <summary>
    /// Returns true only if detections recovery attempt has been made and all detections recovered.
    /// Optionally filter detections that check for recovery
    /// </summary>
    /// <param name="detectionFilter">Select detections that to check that all of them are recovered</param>
    public bool AllRecovered(Func<DetectionBase, bool>? detectionFilter = null)
    {
        if (HasTriedRecovery)
        {
            // A null filter keeps every entry. If the filter leaves nothing, All returns true, so
            // a filter matching no detection counts as fully recovered.
            return _recoveryState.Where(kvp => detectionFilter?.Invoke(kvp.Key) ?? true).Select(kvp => kvp.Value).All(v => v);
        }

        return false;
    }

    /// <summary>
    /// Returns true if any detections has been recovered.
    /// Optionally filter detections that check for recovery
    /// </summary>
    /// <param name="detectionFilter">Select detections that to check that all of them are recovered</param>
    public bool AnyRecovered(Func<DetectionBase, bool>? detectionFilter = null)
    {
        if (HasTriedRecovery)
        {
            // If the filter leaves nothing, Any returns false.
            return _recoveryState.Where(kvp => detectionFilter?.Invoke(kvp.Key) ?? true).Select(kvp => kvp.Value).Any(v => v);
        }

        return false;
    }

    public void UpdateRecovery(IEnumerable<DetectionBase> detections, bool recovered, InterferenceRecoverType recoverType)
    {
        foreach (DetectionBase detection in detections)
        {
            UpdateRecovery(detection, recovered, recoverType);
        }
    }

    public bool IsRecovered(DetectionBase detection)
    {
        // Unknown detections count as not recovered.
        return _recoveryState.TryGetValue(detection, out bool isRecovered) && isRecovered;
    }

    public IEnumerable<DetectionBase> GetHandledDetections()
    {
        return _recoveryState.Where(kvp => kvp.Value == true).Select(kvp => kvp.Key);
    }
    
    public InterferenceRecoverType GetRecoverType(DetectionBase detection)
    {
        // Returns Unknown both for unknown detections and for ones never marked recovered.
        if (!_recoveryType.TryGetValue(detection, out InterferenceRecoverType type))
        {
            return InterferenceRecoverType.Unknown;
        }

        return type;
    }
}
