using System.Collections.Generic;
using UiPath.OCR.Contracts.Activities;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The session passes its engine to every application cache it creates; caches already built keep
/// the one they got.
/// </summary>
internal class OCREngineData
{
    public IOCRActivity Engine { get; set; }

    public Dictionary<string, object> Options { get; set; }
}
