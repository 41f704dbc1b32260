// Stand-in for the SAP connectivity SDK's run mode of the job that logs.
namespace Sap
{
    public enum RunMode
    {
        UNKNOWN,
        LOCAL,
        ATTENDED,
        UNATTENDED,
    }
}
