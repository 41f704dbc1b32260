using System;

namespace UiPath.SAP
{
    /// <summary>
    /// The host API handed to the SAP connectivity SDK, disposed when the integration ends.
    /// </summary>
    internal interface IHostApiDisposable : Sap.IHostApi, IDisposable
    {
    }
}
