using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Licensing;

[FeatureRequirement("LicenseApiV1")]
public sealed class UserInfo
{
    /// <summary>
    /// Possible values are <see cref="LicensingStates.UnInitialized"/>, <see cref="LicensingStates.UserIdSecurelySet"/>, <see cref="LicensingStates.EmptyUserInfo"/>.
    /// </summary>
    public string UserInfoState {  get; }
    public string UserId { get; }

    /// <summary>
    /// Internal, so only this assembly creates instances. The state string is not checked against
    /// the documented LicensingStates values.
    /// </summary>
    internal UserInfo(string userInfoState, string userId)
    {
        UserInfoState = userInfoState;
        UserId = userId;
    }
}
