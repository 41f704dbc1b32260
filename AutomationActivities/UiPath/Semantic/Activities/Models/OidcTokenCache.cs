/*
 * ID and refresh tokens, serialized by Json.NET under the names idToken and refreshToken.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

internal class OidcTokenCache
{
    [JsonProperty("idToken")]
    public string IdToken { get; set; }

    [JsonProperty("refreshToken")]
    public string RefreshToken { get; set; }
}
