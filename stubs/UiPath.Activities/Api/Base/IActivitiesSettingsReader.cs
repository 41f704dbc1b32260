// Stand-in for the host API's reader of the activities' project settings.
namespace UiPath.Activities.Api.Base
{
    public interface IActivitiesSettingsReader
    {
        bool TryGetValue<T>(string key, out T value);
    }
}
