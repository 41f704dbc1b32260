namespace UiPath.Shared.Activities.Design.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Quotes a path that holds white space, so that it stays one path where it is run; a path
        /// already quoted, or without white space, is kept.
        /// </summary>
        public static string EscapeFilePath(this string path)
        {
            if (string.IsNullOrEmpty(path) || (path.Length > 1 && path[0] == '"' && path[path.Length - 1] == '"')
                || !path.Any(char.IsWhiteSpace))
            {
                return path;
            }

            return $"\"{path}\"";
        }
    }
}
