/*
 * Holds a token value with its expiry, issue time and issuer.
 */
namespace UiPath.Semantic.Activities.Models;

internal class TokenWithExpiration
{
    public string Value { get; init; }
    public DateTimeOffset Expiration { get; init; }
    public DateTimeOffset? IssuedAt { get; init; }
    public string Issuer { get; init; }
        
    public bool IsRefreshRequired(DateTime now)
    {
        // A refresh is needed from one minute before Expiration, e.g. expiring 12:00 and now
        // 11:59:30 gives true.
        return now > Expiration.AddMinutes(-1);
    }
}
