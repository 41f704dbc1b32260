using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// Factory for creating different port classes
/// </summary>
internal interface IPortFactory
{
    /// <summary>
    /// Creates a port object depending on the connection type
    /// </summary>
    /// <param name="connectionType">The connection type</param>
    /// <param name="node">The UiNode where to create the port</param>
    /// <param name="name">The channel name the port will connect to</param>
    /// <returns>The port object</returns>
    Task<IAsyncUiaPort> Connect(ConnectionType connectionType, IUiNodeX node, string name);
}
