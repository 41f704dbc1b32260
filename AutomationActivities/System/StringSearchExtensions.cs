namespace System
{
    internal static class StringSearchExtensions
    {
        /// <summary>
        /// The index of the first character that meets the condition, or -1 when none does.
        /// </summary>
        public static int IndexOf(this string text, Func<char, bool> predicate)
        {
            for (var i = 0; i < text.Length; i++)
            {
                if (predicate(text[i]))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
