using UiPath.UIAutomationNext.Activities.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Uploads the files of the design-time data collection to the semantic server.
/// </summary>
internal interface IDesignTimeDataCollectionUploadClient : IDataCollectionUploadClient
{
}
