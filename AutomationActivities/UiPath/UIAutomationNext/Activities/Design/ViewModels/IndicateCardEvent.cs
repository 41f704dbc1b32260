using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// Telemetry of an application indicated for a card: whether it is a browser, the domain of its
/// page (never the whole address) and the element's telemetry data.
/// </summary>
internal class IndicateCardEvent
{
    public IndicateCardEvent(bool isBrowser, string domain, UiNodeTelemetryData telemetryData)
    {
        IsBrowser = isBrowser;
        Domain = domain;
        Framework = telemetryData?.Framework;
        Application = telemetryData?.Application;
        Technology = telemetryData?.Technology;
    }

    public bool IsBrowser { get; }

    public string Domain { get; }

    public string Framework { get; }

    public string Application { get; }

    public string Technology { get; }
}
