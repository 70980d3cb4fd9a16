/*
 * Holds one stored user record: the name, who last changed it, when it was added, and a flags
 * word.
 */
using System;

namespace Aurora
{
    /// <summary>
    /// User container for DB
    /// </summary>
    [Serializable()]
    public class DBUser
    {
        #region "Fields"
        public String Username = "";
        public String LastModifiedUser = "";
        public DateTime TimeAdded;

        private UInt32 flags;
        #endregion

        #region "Constructors"
        public DBUser()
        {
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets / Sets the user flags
        /// </summary>
        public clsDatabase.DBFlags Flags
        {
            // The flags live as a raw UInt32 and are cast on each get and set, so the serialized
            // record keeps the number.
            get { return (clsDatabase.DBFlags)flags; }
            set { flags = (UInt32)value; }
        }
        #endregion
    }
}
