/*
 * Settings classes for configuration read through Newtonsoft.Json. They cover screenshot
 * definitions per application, auth settings, client version info, dropdown defaults for one web
 * app, and a root Config whose sections start as new instances. BaseDataConfig exposes its typed
 * entries through IConfigData and converts the list in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

internal class AppScreenshotDefinitions
{
    public AppScreenshotDefinition[] Applications { get; set; }

    /// <summary>
    /// Defaults to 50 when the source leaves it out.
    /// </summary>
    public int MinWidthOrHeight { get; set; } = 50;
}

internal class AppScreenshotDefinition
{
    public string Name { get; set; }

    public string App { get; set; }

    public bool IsImageViewer { get; set; }

    public AppScreenshotAttribute[] Attributes { get; set; }

    public string[] Selectors { get; set; }

    public override string ToString()
    {
        // A null Attributes array renders as an empty value in this text.
        return
            $"{nameof(Name)}={this.Name}, {nameof(this.App)}={this.App}, " +
            $"IsImageViewer={this.IsImageViewer}, Attributes={this.Attributes?.Select(a => a.ToString()).Aggregate(string.Empty, (s1, s2) => s1 + ", " + s2)}";
    }
}

internal class AppScreenshotAttribute
{
    public string Name { get; set; }

    public string Value { get; set; }

    public override string ToString()
    {
        return "Name=" + this.Name + ", Value=" + this.Value;
    }
}

internal class AuthConfig
{
    public string Domain { get; set; }

    public string ClientId { get; set; }

    public string PostLoginRedirectUrl { get; set; }
}

internal class BambooHrDropdownConfig
{
    /// <summary>
    /// These defaults stay in place unless a value is supplied in an initializer or during
    /// deserialization, since the setters are init-only.
    /// </summary>
    public string Tag { get; init; } = "DIV";

    public string Class { get; init; } = "fab-SelectToggle";

    public string SelectedClass { get; init; } = "fab-SelectToggle--clearable";

    public string ValueAttr { get; init; } = "aria-label";
}

internal class BambooHrConfig
{
    /// <summary>
    /// Starts as a default instance, so DropDowns is not null unless it is explicitly set to null.
    /// </summary>
    public BambooHrDropdownConfig DropDowns { get; init; } = new ();
}

internal class BaseDataConfig<TConfigDataEntry> : IConfigData
    where TConfigDataEntry : IConfigDataEntry
{
    public List<TConfigDataEntry> Entries { get; set; }

    /// <summary>
    /// Hidden from JSON, so only the typed Entries list is serialized.
    /// </summary>
    [JsonIgnore]
    List<IConfigDataEntry> IConfigData.Entries
    {
        // Each read builds a new list, so adding to the returned list leaves Entries unchanged.
        get => this.Entries.OfType<IConfigDataEntry>().ToList();
        // Items that are not TConfigDataEntry are dropped without notice when the list is
        // assigned.
        set => this.Entries = value.OfType<TConfigDataEntry>().ToList();
    }
}

internal class ClientVersion
{
    public string Version { get; set; }

    public string DownloadUrl { get; set; }

    public string Message { get; set; }
}

internal class Config
{
    /// <summary>
    /// Each section starts as a new instance, so it is not null by default.
    /// </summary>
    public GeneralSettings Settings { get; set; } = new ();

    public WebConfig Web { get; set; } = new ();

    public DOMSettings DOMExtractor { get; set; } = new ();
}
