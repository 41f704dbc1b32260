// Stand-in for the SAP connectivity SDK's kind of log message.
namespace Sap
{
    public enum LogType
    {
        SAPGUI_INDIRECT_ACCESS,
    }
}
