/*
 * Opens the image viewer on a collected image when the recovery panel asks for a preview; any
 * other message, or an image GetImage cannot find, is ignored.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;

internal class PreviewImageMessageHandler : IMessageHandler
{
    private readonly IImageViewerService _imageViewerService;

    public PreviewImageMessageHandler(IImageViewerService imageViewerService)
    {
        _imageViewerService = imageViewerService;
    }

    public async Task Handle(RecoverySummaryCollection summary, string loadedContentFile, ActivityRuntimeCollectedData collectedData, IBaseMessage message, ICommunication communication)
    {
        if (message is not PreviewImage previewImageMessage)
        {
            return;
        }

        // GetImage only confirms that the requested image exists; the viewer then receives the
        // loaded content file and the two ids, not the image itself.
        if (!collectedData.GetImage(previewImageMessage.AnalysisResultId, previewImageMessage.ImageId, out _))
        {
            return;
        }

        await _imageViewerService.ShowAllImagesFromAnalysis(loadedContentFile, previewImageMessage.AnalysisResultId, previewImageMessage.ImageId, true);
    }
}
