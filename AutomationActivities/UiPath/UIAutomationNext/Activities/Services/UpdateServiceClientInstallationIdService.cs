using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The installation id of the update service client; it logs under its own tag.
/// </summary>
internal class UpdateServiceClientInstallationIdService : IUpdateServiceClientInstallationIdService
{
    private readonly ITaggedLogger _logger;

    public UpdateServiceClientInstallationIdService(ITaggedLoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Create<UpdateServiceClientInstallationIdService>();
    }
}
