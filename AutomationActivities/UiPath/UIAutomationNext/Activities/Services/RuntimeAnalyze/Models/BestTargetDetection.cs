/*
 * Holds a target detection with a list of detections; the one-argument constructor fills that list
 * with just the target.
 */
using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class BestTargetDetection
{
    public BestTargetDetection(TargetDetection target, IList<TargetDetection> detectionList)
    {
        this.Target = target;
        // ToList copies the list, so later changes to the caller's list do not reach Detections.
        Detections = detectionList.ToList();
    }

    public BestTargetDetection(TargetDetection target) : this(target, new List<TargetDetection> { target })
    {
    }

    #region Properties

    public TargetDetection Target { get; set; }

    public List<TargetDetection> Detections { get; set; }

    #endregion
}
