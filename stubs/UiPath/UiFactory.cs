// Stand-in for the native automation driver's UiFactory (the driver's COM server is not here): the
// entry that hands out the driver's objects and releases them, and makes its images from pictures in
// base 64. The stand-in's system object and desktop are made once: the desktop holds the windows of
// the screen file that the environment variable STAND_IN_DRIVER_SCREEN names (see
// StandInUiNode.FromXml), and none without one.
using System;
using System.Xml.Linq;

namespace UiPath
{
    public class UiFactory
    {
        /// <summary>
        /// The environment variable that names the screen file of the stand-in desktop.
        /// </summary>
        public const string ScreenFileVariable = "STAND_IN_DRIVER_SCREEN";

        private readonly Lazy<StandInUiSystem> _system = new Lazy<StandInUiSystem>(() =>
        {
            var system = new StandInUiSystem(new StandInUiNode("desktop", null));
            var screenFile = Environment.GetEnvironmentVariable(ScreenFileVariable);
            if (!string.IsNullOrEmpty(screenFile))
            {
                system.LoadScreen(XElement.Load(screenFile));
            }

            return system;
        });

        public static UiFactory Instance { get; } = new UiFactory();

        /// <summary>
        /// The driver's system object, which starts applications and browsers on the desktop.
        /// </summary>
        public IUiSystem CreateSystem() => _system.Value;

        /// <summary>
        /// The driver's desktop node: every window is under it.
        /// </summary>
        public UiNode GetDesktop() => _system.Value.Desktop;

        /// <summary>
        /// A node monitor of the driver, which watches the events of the desktop's elements.
        /// </summary>
        public IUiNodeMonitor CreateNodeMonitor() => new StandInUiNodeMonitor(_system.Value.Desktop);

        /// <summary>
        /// The driver's image of the picture whose file content is given in base 64.
        /// </summary>
        public UiImage CreateImage(string base64) => new StandInUiImage(base64);

        /// <summary>
        /// Frees a driver object; the stand-in's objects free what they hold when disposed.
        /// </summary>
        public void Release(object driverObject)
        {
            (driverObject as IDisposable)?.Dispose();
        }
    }
}
