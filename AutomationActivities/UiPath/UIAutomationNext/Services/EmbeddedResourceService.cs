using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Reads the text of the file, embedded in this assembly, that the enum field's ResourcePath
    /// attribute names; null when the field names none or the file is not embedded.
    /// </summary>
    internal class EmbeddedResourceService : Contracts.IEmbeddedResourceService
    {
        public string GetContent(Enum resource)
        {
            var path = resource.GetType().GetField(resource.ToString())?.GetCustomAttribute<ResourcePathAttribute>()?.Path;
            var assembly = typeof(EmbeddedResourceService).Assembly;
            var name = path == null ? null : assembly.GetManifestResourceNames()
                .FirstOrDefault(r => r.Equals(path, StringComparison.OrdinalIgnoreCase) || r.EndsWith("." + path, StringComparison.OrdinalIgnoreCase));
            if (name == null)
            {
                return null;
            }

            using var reader = new StreamReader(assembly.GetManifestResourceStream(name));
            return reader.ReadToEnd();
        }
    }
}
