using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions
{
    /// <summary>
    /// A request could not reach its server because the network is down.
    /// </summary>
    [Serializable]
    public class UnavailableNetworkException : SemaException
    {
        public UnavailableNetworkException()
            : base(UiPath_UIAutomationNext.NetworkError) { }
    }
}
