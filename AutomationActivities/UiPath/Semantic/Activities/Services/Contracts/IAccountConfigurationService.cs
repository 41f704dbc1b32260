/*
 * Declares asynchronous, cancellable operations that set, read and update a boolean marketing
 * consent for the account.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IAccountConfigurationService
{
    Task SetMarketingConsentAsync(bool consent, CancellationToken token);
    Task<bool> GetMarketingConsentAsync(CancellationToken token);
    Task UpdateMarketingConsentAsync(CancellationToken cancellationToken);
}
