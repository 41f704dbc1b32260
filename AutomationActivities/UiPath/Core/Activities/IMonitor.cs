using System;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// A running monitor of desktop events; it watches until it is stopped or disposed.
    /// </summary>
    public interface IMonitor : IDisposable
    {
    }
}
