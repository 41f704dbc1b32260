namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces
{
    /// <summary>
    /// A folder or file of a remote drive, known by its id, its drive and its address.
    /// </summary>
    public interface IRemoteLocation
    {
        string Id { get; }

        string DriveId { get; set; }

        string Name { get; }

        string Uri { get; set; }

        bool IsFolder { get; }
    }
}
