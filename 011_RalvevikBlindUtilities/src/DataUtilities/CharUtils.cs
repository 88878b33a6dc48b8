namespace Ralvevik.BlindUtilities.DataUtilities
{
    public static class CharUtils
    {
        /// <summary>
        /// Unicode white space (separators, tabs, line breaks) plus the zero-width characters and
        /// the byte order mark, which char.IsWhiteSpace lets through.
        /// </summary>
        public static bool IsWhiteSpaceUnicode(char ch) =>
            char.IsWhiteSpace(ch) || ch >= '\u200B' && ch <= '\u200D' || ch == '\u2060' || ch == '\uFEFF';
    }
}
