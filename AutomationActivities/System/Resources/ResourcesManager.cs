using System.Resources;
using System.Text;

namespace System.Resources
{
    internal class ResourcesManager : ResourceManager
    {
        private const string Bin = "bin";

        public ResourcesManager(Type resourceSource)
            : base(resourceSource)
        {

        }

        public ResourcesManager(string baseName, Reflection.Assembly assembly)
            : base(baseName, assembly)
        {
        }

        public ResourcesManager(string baseName, Reflection.Assembly assembly, Type usingResourceSet)
            : base(baseName, assembly, usingResourceSet)
        {
        }

        public override string GetString(string name)
        {
            // "AesKey" bypasses the byte decoding and goes to the normal resource lookup.
            if (name == "AesKey")
                return base.GetString(name);

            return GetStringValue();
        }

        private string GetStringValue()
        {
            // Every name except "AesKey" resolves to the same "bin" resource, so the name passed
            // in does not pick the text.
            var bin = (byte[])GetObject(Bin);
            var outputd = new byte[bin.Length / 2 + 1];
            // Only even-indexed bytes are kept, so a 10-byte resource yields five bytes plus one
            // trailing zero byte, which decodes to a trailing NUL character.
            for (var i = 0; i < bin.Length; i += 2)
                outputd[i / 2] = bin[i];
            return Encoding.UTF8.GetString(outputd);
        }
    }
}
