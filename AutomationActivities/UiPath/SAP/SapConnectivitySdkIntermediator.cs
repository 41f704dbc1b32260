/*
 * Desktop variant of the intermediator. For either API kind it builds a host API whose
 * indirect-access sink writes back to that API through SapLogEndpointWriter and whose debug sink
 * is the optional file writer from CreateSapDebugLogWriter. It reports that it is not a browser
 * and takes the WinGui SDK from the connectivity SDK.
 */
namespace UiPath.SAP
{
    internal class SapConnectivitySdkIntermediator : SapConnectivitySdkIntermediatorBase
    {
        public SapConnectivitySdkIntermediator()
        {
        }

        protected override IHostApiDisposable CreateHostApi(ISapIntegrationApiDesignTime designTimeApi)
        {
            var sapLogFileWriter = CreateSapDebugLogWriter();
            return new SapConnectivitySdkHostApi(new SapLogEndpointWriter(designTimeApi), sapLogFileWriter);
        }

        protected override IHostApiDisposable CreateHostApi(ISapIntegrationApiRunTime runTimeApi)
        {
            var sapLogFileWriter = CreateSapDebugLogWriter();
            return new SapConnectivitySdkHostApi(new SapLogEndpointWriter(runTimeApi), sapLogFileWriter);
        }

        protected override object GetSapWinGuiSdk(Sap.AutomationConnectivitySdk sapConnectivitySdk)
        {
            return sapConnectivitySdk.GetWinGuiSdk();
        }

        public override bool IsBrowser()
        {
            return false;
        }
    }
}
