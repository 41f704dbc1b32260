/*
 * Event data naming a UI element, which can be cancelled through the inherited Cancel flag.
 */
using System.ComponentModel;

namespace UiPath.Core.Activities.Design.Controls
{
    public class IndicateEventArgs : CancelEventArgs
    {
        public IndicateEventArgs(UiElement element) => Element = element;
        public UiElement Element { get; }
    }
}
