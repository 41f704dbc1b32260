namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="TypeSecureText"/> activity.
    /// </summary>
    public sealed class TypeSecureTextFactory : TargetActivityFactory<TypeSecureText>
    {
    }
}
