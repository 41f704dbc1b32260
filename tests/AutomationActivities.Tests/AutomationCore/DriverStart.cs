using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;

namespace AutomationActivities.Tests.AutomationCore
{
    /// <summary>
    /// A screen of the stand-in driver that the program's start loads, by default a desktop with one
    /// application window, and a request to start that application.
    /// </summary>
    internal class DriverStart : IStartApplicationRequest
    {
        public const string NotepadScreen = "<desktop bounds='0,0,1920,1080'><wnd app='notepad.exe' title='Untitled' bounds='100,100,800,600' /></desktop>";

        /// <summary>
        /// Starts the automation core as the activities do, and puts the screen (XML as a screen file
        /// holds it) on the desktop of the driver it loads.
        /// </summary>
        public DriverStart(string screen = NotepadScreen)
        {
            RuntimeServiceResolver.Get<IDriverService>();
            System.LoadScreen(XElement.Parse(screen));
            Window = Desktop.Children.FirstOrDefault();
        }

        public StandInUiNode Desktop => System.Desktop;

        public StandInUiNode Window { get; }

        /// <summary>The driver's system object, as the program loaded it.</summary>
        public StandInUiSystem System => (StandInUiSystem)AutomationDriver.System;

        public string Selector { get; set; } = "<wnd app='notepad.exe' />";

        public string FilePath { get; set; } = @"C:\Windows\notepad.exe";

        public string Arguments { get; set; }

        /// <summary>The one element of the screen that the selector finds.</summary>
        public StandInUiNode Find(string selector) => Desktop.Find(selector).Single();

        public StandInUiNode AddButton(string name, Rectangle bounds) =>
            Add(Window, $"<ctrl name='{name}' role='push button' bounds='{bounds.X},{bounds.Y},{bounds.Width},{bounds.Height}' />");

        /// <summary>Adds an element, written as in a screen file, under the parent.</summary>
        public static StandInUiNode Add(StandInUiNode parent, string element)
        {
            var node = StandInUiNode.FromXml(XElement.Parse(element));
            parent.Add(node);
            return node;
        }
    }
}
