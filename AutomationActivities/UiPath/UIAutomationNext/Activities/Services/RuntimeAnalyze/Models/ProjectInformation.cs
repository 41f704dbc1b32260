/*
 * Root of the execution-info hierarchy, holding only the project id, which is left out of the JSON
 * when null.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class ProjectInformation
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ProjectId { get; set; }
}
