// Stand-in for the SAP connectivity SDK's contract with its host, which stores the logs the SDK reports.
namespace Sap
{
    public interface IHostApi
    {
        void StoreLog(string logMessage, LogType level);
    }
}
