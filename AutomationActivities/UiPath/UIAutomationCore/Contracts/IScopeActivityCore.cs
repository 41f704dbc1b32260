using System.Activities;

namespace UiPath.UIAutomationCore.Contracts
{
    /// <summary>
    /// A scope activity whose children find their elements inside the element it finds.
    /// </summary>
    public interface IScopeActivityCore
    {
        /// <summary>
        /// The selector of the scope's element, which the children's selectors continue.
        /// </summary>
        InArgument<string> GetSelector();
    }
}
