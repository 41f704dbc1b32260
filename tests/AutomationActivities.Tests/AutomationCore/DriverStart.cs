using System.Collections.Generic;
using System.Drawing;
using UiPath;
using UiPath.UIAutomationNext.Contracts;

namespace AutomationActivities.Tests.AutomationCore
{
    /// <summary>
    /// A desktop of the stand-in driver with one application window, and a request to start it.
    /// </summary>
    internal class DriverStart : IStartApplicationRequest
    {
        public DriverStart()
        {
            Desktop = new StandInUiNode("desktop", null);
            Window = new StandInUiNode("wnd", new Dictionary<string, string> { ["app"] = "notepad.exe", ["title"] = "Untitled" }, new Rectangle(100, 100, 800, 600));
            Desktop.Add(Window);
            System = new StandInUiSystem(Desktop);
        }

        public StandInUiNode Desktop { get; }

        public StandInUiNode Window { get; }

        public StandInUiSystem System { get; }

        public string Selector { get; set; } = "<wnd app='notepad.exe' />";

        public string FilePath { get; set; } = @"C:\Windows\notepad.exe";

        public string Arguments { get; set; }

        public StandInUiNode AddButton(string name, Rectangle bounds)
        {
            var button = new StandInUiNode("ctrl", new Dictionary<string, string> { ["name"] = name, ["role"] = "push button" }, bounds);
            Window.Add(button);
            return button;
        }
    }
}
