using System.IO;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// A file of the runtime data collection to upload: its content, name, kind and the storage folder it goes to.
/// </summary>
internal interface IDataCollectionUploadRequest
{
    string FileName { get; }

    /// <summary>
    /// One of the kinds of <see cref="Models.DataCollectionFileTypes"/>.
    /// </summary>
    string FileType { get; }

    string Folder { get; }

    Stream Stream { get; }
}
