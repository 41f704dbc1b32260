/*
 * Detection data that carries only a DocumentText document, exposed through IDetectionData.
 */
namespace UiPath.Semantic.Activities.Models;
internal class GPTDetectionData : IDetectionData
{
    public DocumentText Document { get; set; }
}
