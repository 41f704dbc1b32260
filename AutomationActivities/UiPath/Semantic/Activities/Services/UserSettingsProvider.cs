using System;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Keeps the user settings the persistence holds; with none stored, the defaults.
/// </summary>
internal class UserSettingsProvider : IUserSettingsProvider
{
    private readonly IPersistenceService _persistenceService;
    private readonly Lazy<UserSettings> _userSettings;

    public UserSettingsProvider(IPersistenceService persistenceService)
    {
        _persistenceService = persistenceService;
        // Task.Run waits on the async load on a pool thread, so the caller's synchronization
        // context cannot block it. The first access blocks until loading is done, and loading runs
        // once.
        _userSettings = new Lazy<UserSettings>(() =>
            Task.Run(_persistenceService.GetUserSettingsAsync).GetAwaiter().GetResult() ?? new UserSettings());
    }

    public UserSettings UserSettings => _userSettings.Value;

    public Task UpdateAsync(Action<UserSettings> update)
    {
        // The shared instance is changed in place before saving, so a failed save still leaves the
        // change in memory.
        update(UserSettings);
        return _persistenceService.SaveUserSettingsAsync(UserSettings);
    }
}
