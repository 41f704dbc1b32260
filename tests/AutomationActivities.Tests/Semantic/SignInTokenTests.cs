using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class SignInTokenTests
    {
        [Fact]
        public void TheUserAndTheEnvironmentAreReadFromTheTokenOfTheSignIn()
        {
            var expires = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // The token is unsigned. Its issuer's host is localhost, and the environment is
            // expected to read as Local.
            var token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(
                issuer: "https://localhost:5001/identity",
                claims: new[] { new Claim("first_name", "Ada"), new Claim("last_name", "Lovelace"), new Claim("email", "ada@example.com") },
                expires: expires));

            var data = JwtTokenData.Create(token);

            Assert.Equal(("Ada", "Lovelace", "ada@example.com"), (data.UserInfo.FirstName, data.UserInfo.LastName, data.UserInfo.Email));
            Assert.Equal(EnvironmentVersion.Local, data.UserInfo.LoggedInEnvironment);
            // A JWT holds its expiry in whole seconds. The expiry here has no fraction, so it
            // comes back exactly.
            Assert.Equal(expires, data.Token.Expiration.UtcDateTime);
        }

        [Fact]
        public void TextThatIsNoTokenGivesNoTokenData()
        {
            // Text that can't be parsed as a token gives null, not an exception.
            Assert.Null(JwtTokenData.Create("not-a-token"));
        }
    }
}
