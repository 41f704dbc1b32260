using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Logs on to a SAP session.
    /// </summary>
    public class Login : Activity
    {
        public Target Target { get; set; }
        public InArgument<string> Username { get; set; }
        public InArgument<string> Password { get; set; }
        /// <summary>
        /// A SecureString form of the password, kept beside the plain Password.
        /// </summary>
        public InArgument<System.Security.SecureString> SecurePassword { get; set; }
        public InArgument<string> Client { get; set; }
        public InArgument<string> Language { get; set; }
        /// <summary>
        /// Applies only when the user is already logged on in another session; the choices are
        /// those of MultiLogonOption.
        /// </summary>
        public InArgument<MultiLogonOption> MultiLogonOptionToChoose { get; set; }
        public InArgument<int> Timeout { get; set; }
        public bool IsSecure { get; set; }
        public InArgument<Window> Window { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
