using System;
using System.Collections.Concurrent;
using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services
{
    /// <summary>
    /// The user's settings and window positions in the web designer, kept for the session.
    /// </summary>
    internal class WebUserSettingsService : IUserSettingsService, IWindowPositionHandler
    {
        private readonly object _lock = new();
        private readonly ConcurrentDictionary<string, Point> _windowPositions = new();
        private readonly UserSettings _settings = new();

        /// <summary>
        /// Builds a new UserSettings under the lock and copies only the two listed properties. A
        /// caller can change the returned object without touching the stored one. Any other
        /// property of UserSettings comes back at its default value unless it is added here.
        /// </summary>
        public UserSettings Get()
        {
            lock (_lock)
            {
                return new UserSettings
                {
                    PauseDuration = _settings.PauseDuration,
                    IsSyncObjectsControlDismissed = _settings.IsSyncObjectsControlDismissed,
                };
            }
        }

        /// <summary>
        /// The callback runs on the stored instance while the lock is held, so its changes are not
        /// mixed with a concurrent Get. A reference kept after the callback returns bypasses the
        /// lock. A null delegate throws NullReferenceException inside the lock, and the lock is
        /// still released.
        /// </summary>
        public void Update(Action<UserSettings> update)
        {
            lock (_lock)
            {
                update(_settings);
            }
        }

        /// <summary>
        /// Window positions use the concurrent dictionary instead of _lock. A key never saved
        /// yields null, not Point.Empty. A null key throws ArgumentNullException.
        /// </summary>
        public Point? LoadLastWindowPosition(string key) =>
            _windowPositions.TryGetValue(key, out var position) ? position : null;

        /// <summary>
        /// The last save for a key wins. Point is a struct, so the stored value does not change
        /// when the caller later changes its own copy.
        /// </summary>
        public void SaveLastWindowPosition(string key, Point position) => _windowPositions[key] = position;
    }
}
