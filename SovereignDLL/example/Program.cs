using System;
using SovereignDLL;

namespace SovereignExample
{
    /// <summary>
    /// An example of SovereignDLL: logs on to chat, prints the logon, connection and chat events,
    /// and sends each line typed as chat until the end of input.
    /// </summary>
    class Program
    {
        /// <summary>
        /// SovereignExample.exe username password email channel
        /// </summary>
        static void Main(string[] args)
        {
            Sovereign.ClientName = "SovereignExample";
            Sovereign.ClientVersion = "1.0.0";
            Sovereign.SovLogonEvent += (cookie, eventID, message) => Console.WriteLine("Logon: " + eventID + " " + message);
            Sovereign.SovConnectionEvent += (cookie, eventID, message) => Console.WriteLine("Connection: " + eventID + " " + message);
            Sovereign.ChatEvent += (cookie, eventID, flags, ping, countrycode, timezone, username, message) => Console.WriteLine("Chat: " + eventID + " <" + username + "> " + message);
            Sovereign.Connect(1, args[0], args[1], args[2], SovConnectionType.Chat, args[3]);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Sovereign.SendMessage(1, line);
            }
            Sovereign.Close(1);
        }
    }
}
