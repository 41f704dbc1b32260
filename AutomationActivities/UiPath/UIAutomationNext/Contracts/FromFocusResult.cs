namespace UiPath.UIAutomationNext.Contracts
{
    internal class FromFocusResult : IFromFocusResult
    {
        /// <summary>
        /// Stored as given; nothing here ties Node's being null to ResultCode.
        /// </summary>
        public FromFocusResult(IUiNodeX node, SelectionResultCode resultCode)
        {
            Node = node;
            ResultCode = resultCode;
        }

        public IUiNodeX Node { get; }

        public SelectionResultCode ResultCode { get; }
    }
}
