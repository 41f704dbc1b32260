/*
 * Saves one collected screenshot from the runtime analysis data as a PNG under the user's Pictures
 * folder, then shows the user the folder it went to. Messages that are not DownloadImage, or whose
 * ids GetImage does not resolve, return without doing anything.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;

internal class DownloadImageMessageHandler : IMessageHandler
{
    private readonly ITaggedLogger _logger;
    private readonly IWindowService _windowServiceAsync;

    public DownloadImageMessageHandler(ITaggedLoggerFactory taggedLoggerFactory, IWindowService windowServiceAsync)
    {
        _windowServiceAsync = windowServiceAsync;
        _logger = taggedLoggerFactory.Create<DownloadImageMessageHandler>();
    }

    public async Task Handle(RecoverySummaryCollection summary, string loadedContentFile, ActivityRuntimeCollectedData collectedData, IBaseMessage message, ICommunication communication)
    {
        if (message is not DownloadImage downloadImageMessage)
        {
            return;
        }

        if (!collectedData.GetImage(downloadImageMessage.AnalysisResultId, downloadImageMessage.ImageId, out var collectedImage))
        {
            return;
        }

        try
        {
            // The image content is stored as base64 text; it is decoded to bytes and wrapped in a
            // memory stream for copying to disk.
            using var stream = collectedImage.Content.FromBase64().ToMemoryStream();

            var pictureFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // The subfolder is the project id when runtime info has one, otherwise the base name
            // of a freshly generated temp file path.
            var projectPicturePath = Path.Combine(pictureFolder, collectedData?.RuntimeInfo?.ProjectId ?? Path.GetFileNameWithoutExtension(Path.GetTempFileName()));

            if (!Directory.Exists(projectPicturePath))
            {
                Directory.CreateDirectory(projectPicturePath);
            }

            // The file is named after the image id, and FileMode.Create overwrites an earlier
            // download of the same image in that folder.
            var fileFullPath = Path.Combine(projectPicturePath, $"{collectedImage.Id}.png");
            using var fileStream = new FileStream(fileFullPath, FileMode.Create);

            await stream.CopyToAsync(fileStream);

            await _windowServiceAsync.ShowInfoAsync($"The image was downloaded at\n<i>{projectPicturePath}</i>");
        }
        catch (Exception e)
        {
            // Decoding, file system and dialog failures are only logged here; nothing is rethrown
            // or sent back to the web side.
            _logger.Error?.Write("Error saving image: " + e.Message);
        }
    }
}
