/*
 * JSON body sent alongside an uploaded attachment, holding the job key and the tag list under the
 * property names jobKey and tags. The parameterless constructor leaves both values null.
 */
using Newtonsoft.Json;

namespace UiPath.Shared.Testing.Orchestrator;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal class TestCaseExecutionAttachmentRequestMessage
{
    public TestCaseExecutionAttachmentRequestMessage()
    {

    }

    public TestCaseExecutionAttachmentRequestMessage(
        Guid? jobKey = default,
        IList<string>? tags = default)
    {
        this.JobKey = jobKey;
        this.Tags = tags;
    }

    [JsonProperty(PropertyName = "jobKey")]
    public Guid? JobKey { get; set; }

    [JsonProperty(PropertyName = "tags")]
    public IList<string>? Tags { get; set; }
}
