/*
 * Names of environment variables for the Docker platform flag, the Docker Chromium path and the
 * native-host pipe name.
 */
namespace UiPath.Portable.Shared;

static class EnvironmentVariables
{
    public const string DOCKER_ENVIRONMENT_VARIABLE = "UIPATH_DOCKER_PLATFORM";
    public const string DOCKER_CHROMIUM_PATH = "UIPATH_DOCKER_CHROMIUM_PATH";
    public const string NATIVE_HOST_PIPE_NAME = "BROWSER_BRIDGE_PIPE";
}
