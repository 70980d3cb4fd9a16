using System;

namespace Aurora
{
    /// <summary>
    /// The user database.
    /// </summary>
    public class clsDatabase
    {
        #region "Enums"

        /// <summary>
        /// User flags, stored as their raw bits in DBUser.
        /// </summary>
        [Flags()]
        public enum DBFlags : uint
        {
        }

        #endregion
    }
}
