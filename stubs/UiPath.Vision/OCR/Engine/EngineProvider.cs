// Stand-in for the outside vision library's engine provider (UiPath.Vision.OCR.Engine): the
// languages a local OCR engine can read. The Tesseract engine reads the languages whose data files
// lie in a "tessdata" folder beside this assembly; the Windows engine reads the user interface
// language of this machine.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UiPath.Vision.OCR.Engine
{
    public static class EngineProvider
    {
        public static string[] GetLanguages(Engines engine)
        {
            if (engine == Engines.Microsoft)
                return new[] { CultureInfo.InstalledUICulture.DisplayName };

            var folder = Path.Combine(Path.GetDirectoryName(typeof(EngineProvider).Assembly.Location) ?? string.Empty, "tessdata");
            if (!Directory.Exists(folder))
                return Array.Empty<string>();

            return Directory.GetFiles(folder, "*.traineddata").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
        }
    }
}
