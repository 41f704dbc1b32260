/*
 * Snapshots the current thread's culture and UI culture once, in the static constructor, and
 * exposes that snapshot through a singleton and static properties.
 */
using System.Globalization;
using System.Threading;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class OSCultureInfo : IOSCultureInfo
    {
        /// <summary>
        /// Runs once, on first use of the type, so the values come from whichever thread touches
        /// the class first; later culture changes on any thread are not reflected.
        /// </summary>
        static OSCultureInfo()
        {
            OSCultureInfo culturedObj = new OSCultureInfo();
            culturedObj.EnsureCultureInitialization();
            Instance = culturedObj;
        }

        private CultureInfo _currentCulture;

        CultureInfo IOSCultureInfo.CurrentCulture => _currentCulture;

        private CultureInfo _currentUICulture;

        CultureInfo IOSCultureInfo.CurrentUICulture => _currentUICulture;

        public static IOSCultureInfo Instance { get; }
        /// <summary>
        /// The static properties read through Instance, so they return the same snapshot as the
        /// interface members.
        /// </summary>
        public static CultureInfo CurrentCulture => Instance.CurrentCulture;
        public static CultureInfo CurrentUICulture => Instance.CurrentUICulture;

        private void EnsureCultureInitialization()
        {
            _currentCulture = Thread.CurrentThread.CurrentCulture;
            _currentUICulture = Thread.CurrentThread.CurrentUICulture;
        }
    }
}
