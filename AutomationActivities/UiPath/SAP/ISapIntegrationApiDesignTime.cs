namespace UiPath.SAP
{
    /// <summary>
    /// The design host's side of the SAP integration; at design time no job runs, so nothing is read from it.
    /// </summary>
    public interface ISapIntegrationApiDesignTime
    {
    }
}
