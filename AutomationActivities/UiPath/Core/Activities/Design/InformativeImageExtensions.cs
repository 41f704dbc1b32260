/*
 * Writes an image into a folder as "<Hash>.png", creating the folder when it is absent. A file
 * already at that path is left alone, so images with equal hashes are written once. A null image
 * does nothing.
 */
using System.IO;
using UiPath.Core;

namespace UiPath.Core.Activities.Design
{
    public static class InformativeImageExtensions
    {
        public static void SaveFileByHashName(this Image image, string folderPath)
        {
            if (image == null)
            {
                return;
            }
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            var filename = Path.Combine(folderPath, image.GetHashFileName());
            if (!File.Exists(filename))
            {
                image.SaveFile(filename);
            }
        }

        public static string GetHashFileName(this Image image)
        {
            return $"{image.Hash}.png";
        }
    }
}
