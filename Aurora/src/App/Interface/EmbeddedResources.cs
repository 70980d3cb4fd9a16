// Stand-in: the original reads strings that the program hides from a reader. This one decodes
// nothing and holds no text; it returns the number it is given, as text.
namespace App.Interface
{
    /// <summary>
    /// Stand-in for the program's hidden string table.
    /// </summary>
    internal static class EmbeddedResources
    {
        #region "Methods"

        /// <summary>
        /// Returns the entry number itself as text.
        /// </summary>
        public static string aiv(int n)
        {
            return n.ToString();
        }

        #endregion
    }
}
