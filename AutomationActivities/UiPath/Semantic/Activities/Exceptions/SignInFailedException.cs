using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions
{
    /// <summary>
    /// The user did not sign in to the service, or the service refused the sign-in.
    /// </summary>
    [Serializable]
    public class SignInFailedException : SemaException
    {
        public SignInFailedException()
            : base(UiPath_UIAutomationNext.SignInFailed) { }
    }
}
