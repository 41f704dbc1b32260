// Stand-in for the SAP connectivity SDK's header of the logs it reports: who runs which job.
namespace Sap
{
    public interface ILogHeader
    {
        Guid OrgID { get; }
        Guid TenantID { get; }
        Guid JobID { get; }
        string UiPathArtifactID { get; }
        string UiPathProjectID { get; }
        string ProcessKey { get; }
        RunMode CurrentRunMode { get; }
    }
}
