using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions
{
    internal static class SelectionResultCodeExtensions
    {
        /// <summary>
        /// How an element picked with this result is drawn: a found element is drawn as usual (null);
        /// any other result only shows its message.
        /// </summary>
        public static ElementRendering GetElementRendering(this SelectionResultCode code)
        {
            if (code is SelectionResultCode.Success or SelectionResultCode.NodeFound)
            {
                return null;
            }

            return ElementRendering.AsOnlyMessageNoFill(Resources.ResourceManager.GetString("SelectionResult" + code, Resources.Culture));
        }
    }
}
