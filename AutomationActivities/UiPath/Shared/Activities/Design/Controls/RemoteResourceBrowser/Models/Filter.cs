/*
 * File-type filter entry that pairs a display name with a wildcard pattern. ToString returns the
 * name so list controls show it, and Value is what the view model passes to the provider service.
 */
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models
{
    public class Filter : IFilter
    {
        public string Name { get; }

        // Store extension value in format `*.ext1;*.ext2;*.ext3...`
        public string Value { get; }

        public Filter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
