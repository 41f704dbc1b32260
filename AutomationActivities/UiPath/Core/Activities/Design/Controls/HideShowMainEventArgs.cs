/*
 * Event data that says whether to hide or show, with a settable Handled flag for listeners.
 */
using System;

namespace UiPath.Core.Activities.Design.Controls
{
    public class HideShowMainEventArgs : EventArgs
    {
        public HideShowMainEventArgs(HideShowType type) 
        { 
            Type = type; 
        }
        public HideShowType Type { get; }
        public bool Handled { get; set; }
    }
}
