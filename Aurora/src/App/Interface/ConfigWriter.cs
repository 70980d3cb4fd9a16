using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace App.Interface
{
    /// <summary>
    /// Writes settings objects to file.
    /// </summary>
    internal static class ConfigWriter
    {
        #region "Methods"

        /// <summary>
        /// Writes the object to the file with binary serialization, replacing what the file held.
        /// </summary>
        public static void Write(object obj, string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                new BinaryFormatter().Serialize(fs, obj);
            }
        }

        #endregion
    }
}
