using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Extracts the key-value pairs of an indicated element, file or image.
/// </summary>
internal interface IAmazonTextractService : IExtractor<AmazonTextractRequest>
{
}
