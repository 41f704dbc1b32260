/*
 * Injects the offline selection screen, with a flag that selects the extract-data variant.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.ScriptInjectors;

internal interface IRemoteExecutorSelectionScreenInjector
{
    Task InjectOfflineSelectionScreen(bool isExtractData);
}
