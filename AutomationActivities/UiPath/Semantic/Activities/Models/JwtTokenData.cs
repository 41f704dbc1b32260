/*
 * Turns a JWT string into token metadata plus user details. Create returns null for blank input,
 * then CreateInternalSafe calls CreateInternal, which parses the token, reads name and email
 * claims and derives an environment version from the issuer. A parse failure is traced and yields
 * null, while a FileNotFoundException escaping CreateInternal yields token-only data.
 */
using System;
using System.Diagnostics;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Models;

internal class JwtTokenData
{
    public JwtTokenData(string token, UserInfo userInfo, DateTimeOffset expiration, DateTimeOffset issuedAt, string issuer)
    {
        Token = new TokenWithExpiration
        {
            Value = token,
            Expiration = expiration,
            IssuedAt = issuedAt,
            Issuer = issuer,
        };

        UserInfo = userInfo;
    }

    public TokenWithExpiration Token { get; }

    public UserInfo UserInfo { get; }

    public static JwtTokenData Create(string token)
    {
        if (string.IsNullOrWhiteSpace(token))
        {
            return null;
        }

        return CreateInternalSafe(token);
    }

    private static JwtTokenData CreateWithTokenOnly(string token)
    {
        // Fallback values: no user info, expiry one hour from now, issued now and issuer
        // "unknown".
        return new JwtTokenData(token, null, DateTimeOffset.UtcNow.AddHours(1), DateTimeOffset.UtcNow, "unknown");
    }

    private static JwtTokenData CreateInternalSafe(string token)
    {
        // CreateInternal catches exceptions from its own body, so this handler covers a
        // FileNotFoundException raised on the way into it.
        try
        {
            return CreateInternal(token);
        }
        catch (System.IO.FileNotFoundException)
        {
            return CreateWithTokenOnly(token);
        }
    }

    private static JwtTokenData CreateInternal(string token)
    {
        try
        {
            var jwt = new JwtToken(token);
            var userInfo = GetUserInfo(jwt);

            var expiration = jwt.ValidTo;
            return new JwtTokenData(token, userInfo, expiration, jwt.IssuedAt, jwt.Issuer);
        }
        catch (Exception ex)
        {
            ex.Trace(TraceEventType.Error);
            return null;
        }
    }

    private static UserInfo GetUserInfo(JwtToken token)
    {
        // IsLoggedInAssistant is set to true for every user built from a parsed token.
        return new UserInfo(
            token.GetFromPayload<string>("first_name"),
            token.GetFromPayload<string>("last_name"),
            token.GetFromPayload<string>("email"),
            token.Issuer.GetEnvironmentVersion())
        {
            IsLoggedInAssistant = true
        };
    }
}
