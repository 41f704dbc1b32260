/*
 * Describes one remote entry (a root, folder or file) shown in the browser's item list and
 * breadcrumbs. Id, name, type and date are fixed at construction. Drive, path, parent, URI and
 * icon details stay settable so providers and the view model can fill them in later. For example,
 * the view model writes Path when a file is picked.
 */
using System;
using System.Collections.Generic;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models
{
    public class RemoteLocation : IRemoteLocation
    {
        public string Id { get; }

        public string DriveId { get; set; }

        public string Kind { get; set; }

        public string Name { get; }

        public string MimeType { get; }

        public string Icon { get; set; }

        public string Tooltip { get; }

        public bool HasParent { get; set; }

        public string ParentId { get; set; }

        public bool IsFolder { get; }

        public string Path { get; set; }

        public string Uri { get; set; }
        
        public DateTime? DateModified { get; }
        
        public Dictionary<string, object> Metadata { get; } = new Dictionary<string, object>();

        // Used to set some locations to act as separators
        public bool IsActionable { get; set; } = true;
        
        public RemoteLocation(string id, string name, string mimeType, bool isFolder, DateTime? dateModified, string icon = null)
        {
            Id = id;
            Name = name;
            MimeType = mimeType;
            Tooltip = name;
            IsFolder = isFolder;
            // A caller-supplied icon wins; otherwise folders get DriveFolderIcon and files get
            // CommonDriveFileIcon.
            Icon = icon ?? (isFolder ? "DriveFolderIcon" : "CommonDriveFileIcon");
            DateModified = dateModified;
        }
        
        /// <summary>
        /// Shorter form for folder-like entries such as roots: MimeType, Tooltip and DateModified
        /// stay null, and the icon is used as given, even when it is null.
        /// </summary>
        public RemoteLocation(string id, string name, string icon)
        {
            Id = id;
            Name = name;
            IsFolder = true;
            Icon = icon;
        }
    }
}
