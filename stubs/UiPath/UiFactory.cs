// Stand-in for the native automation driver's UiFactory (the driver's COM server is not here): the
// entry that hands out the driver's objects and releases them.
using System;

namespace UiPath
{
    public class UiFactory
    {
        public static UiFactory Instance { get; } = new UiFactory();

        /// <summary>
        /// Frees a driver object; the stand-in's objects free what they hold when disposed.
        /// </summary>
        public void Release(object driverObject)
        {
            (driverObject as IDisposable)?.Dispose();
        }
    }
}
