using System.IO;

namespace App.Interface
{
    /// <summary>
    /// The bot session.
    /// </summary>
    internal class Session
    {
        #region "Fields"

        /// <summary>
        /// Chat logging to file.
        /// </summary>
        public Logger Logger = new Logger();

        #endregion
    }

    /// <summary>
    /// Logs chat to a file in the working folder.
    /// </summary>
    internal class Logger
    {
        #region "Fields"

        /// <summary>
        /// The chat log file name.
        /// </summary>
        public const string Filename = "ChatLog.txt";

        /// <summary>
        /// The open chat log; null while logging to file is off.
        /// </summary>
        internal StreamWriter ChatLog;

        #endregion

        #region "Methods"

        /// <summary>
        /// Turns logging to file on: opens the chat log for appending, creating it.
        /// </summary>
        public void StartLogging()
        {
            if (ChatLog == null)
            {
                ChatLog = new StreamWriter(Filename, true);
            }
        }

        /// <summary>
        /// Turns logging to file off: closes the chat log.
        /// </summary>
        public void StopLogging()
        {
            if (ChatLog != null)
            {
                ChatLog.Close();
                ChatLog = null;
            }
        }

        #endregion
    }
}
