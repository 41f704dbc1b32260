using System;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// The user's settings, read once and kept, and changed by an update that stores them.
/// </summary>
internal interface IUserSettingsProvider
{
    UserSettings UserSettings { get; }

    Task UpdateAsync(Action<UserSettings> update);
}
