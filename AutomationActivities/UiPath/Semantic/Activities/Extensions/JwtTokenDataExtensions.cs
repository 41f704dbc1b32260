/*
 * Treats missing token data, or a missing inner token, as needing a refresh; the check time
 * defaults to the current UTC time.
 */
using System;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class JwtTokenDataExtensions
    {
        public static bool IsRefreshRequired(this JwtTokenData token, DateTime? now = null) =>
            token?.Token?.IsRefreshRequired(now ?? DateTime.UtcNow) ?? true;
    }
}
