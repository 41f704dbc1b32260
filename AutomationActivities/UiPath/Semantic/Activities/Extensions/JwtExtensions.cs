/*
 * Reads typed claims from a JWT's payload and returns default when the token, the payload or the
 * key is absent.
 */
using UiPath.Semantic.Activities.Models;
using System.IdentityModel.Tokens.Jwt;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class JwtExtensions
    {
        public static T? GetFromPayload<T>(this JwtToken token, string key) =>
            token?.Payload != null ? token.Payload.Get<T>(key) : default;

        public static string? GetFromPayload(this JwtToken token, string key) =>
            token.Payload?.Get<string>(key);

        /// <summary>
        /// No conversion is attempted: a stored value must already be a T, so a claim held as a
        /// long gives default when it is read as int.
        /// </summary>
        public static T? Get<T>(this JwtPayload payload, string key)
        {
            if (payload == null)
            {
                return default;
            }

            // A missing key, or a value of another type, gives default.
            return payload.TryGetValue(key, out var value) && value is T typed ? typed : default;
        }
    }
}
