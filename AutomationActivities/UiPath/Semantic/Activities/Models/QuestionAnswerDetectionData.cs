/*
 * Detection data for question-answer detection: the image set plus a legacy-model flag.
 */
namespace UiPath.Semantic.Activities.Models;

internal class QuestionAnswerDetectionData : IDetectionData
{
    public ImageInfo[] Images { get; set; }

    public bool UseLegacyModel { get; init; }
}
