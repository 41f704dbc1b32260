namespace UiPath.SAP
{
    internal abstract partial class SapConnectivitySdkIntermediatorBase
    {
        /// <summary>
        /// Hands the SDK's SAP GUI scripting entry to the driver, and forwards the driver's SAP SDK
        /// events to the SDK once. Called under the SDK lock.
        /// </summary>
        private void DriverSetIndirectAccess(Sap.AutomationConnectivitySdk sapConnectivitySdk, IUiSystem uiSystem)
        {
            uiSystem.SapSdkSetIndirectAccess(GetSapWinGuiSdk(sapConnectivitySdk));

            if (_dispatcher == null && uiSystem is IUiSapSdkEventDispatcher_Event dispatcher)
            {
                _dispatcher = dispatcher;
                _dispatcher.OnSapSdkEvent += ForwardSapSdkLogs;
            }
        }
    }
}
