/*
 * Holds window height, width, layout string, theme and window state as a data contract, so every
 * marked property takes part in serialization.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Windows;

namespace UiPath.Explorer
{
    [DataContract]
    public class UiExplorerSettings
    {
        [DataMember]
        public int MainWindowHeight { get; set; }
        [DataMember]
        public int MainWindowWidth { get; set; }
        [DataMember]
        public string UiExplorerLayout { get; set; }
        [DataMember]
        public string Theme { get; set; }

        /// <summary>
        /// The WPF WindowState enum, so the value is Normal, Minimized or Maximized.
        /// </summary>
        [DataMember]
        public WindowState WindowState { get; set; }
    }
}
