using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// Interface for working with connections
/// </summary>
internal interface IUiaPort : IAsyncDisposable
{
    #region Fields
        
    /// <summary>
    /// This event is raised when the port is disconnected
    /// </summary>
    event EventHandler Disconnected;

    /// <summary>
    /// Event triggered when a new UIA message is received.  
    /// </summary>
    event EventHandler<string> MessageReceived;
        
    #endregion

    #region Public methods
        
    /// <summary>
    /// Connects to a specified channel
    /// </summary>
    /// <param name="name">The name of the port (channel) to connect to</param>
    ValueTask Connect(string name);
        
    /// <summary>
    /// Sends a raw string to a connected channel
    /// </summary>
    /// <param name="data">The string to send</param>
    ValueTask SendRaw(string data);
    #endregion
}
