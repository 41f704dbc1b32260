using UiPath.Core;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Indicates the state of a selection operation
    /// </summary>
    internal class SelectionResponse
    {
        private SelectionResponse()
        {
        }
        public static readonly SelectionResponse Error = new SelectionResponse();
        public bool Succeeded => Element != null;

        public UiElement Element { get; private set; }

        /// <summary>
        /// Creates a response for the given element
        /// </summary>
        public static SelectionResponse FromElement(UiElement element)=>new SelectionResponse {Element = element };
    }
}
