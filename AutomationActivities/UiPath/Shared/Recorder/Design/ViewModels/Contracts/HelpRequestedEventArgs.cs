using System;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    /// <summary>
    /// The link is stored as given and cannot change afterwards.
    /// </summary>
    internal class HelpRequestedEventArgs : EventArgs
    {
        public HelpRequestedEventArgs(string helpLink)
        {
            HelpLink = helpLink;
        }

        public string HelpLink { get; }
    }
}
