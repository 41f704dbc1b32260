using System.IdentityModel.Tokens.Jwt;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// A signed-in user's access token, read from its encoded form: who issued it, when it expires,
/// and the claims of its payload. The signature is not checked.
/// </summary>
internal class JwtToken : JwtSecurityToken
{
    public JwtToken(string token) : base(token)
    {
    }
}
