namespace System
{
    internal static class SystemExtensions
    {
        /// <summary>
        /// A plain static method, not an extension. It only forwards to string.IsNullOrEmpty.
        /// </summary>
        public static bool IsNullOrEmpty(string value) => string.IsNullOrEmpty(value);
    }
}
