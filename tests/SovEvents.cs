using System;
using System.Collections.Generic;
using System.Threading;
using SovereignDLL;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Records Sovereign's static events as lines of text, "cookie event name message".
    /// </summary>
    public class SovEvents : IDisposable
    {
        private List<string> Lines = new List<string>();
        public List<DataStream> Streams = new List<DataStream>();

        public SovEvents()
        {
            Sovereign.SovLogonEvent += OnLogon;
            Sovereign.SovConnectionEvent += OnConnection;
            Sovereign.ChatEvent += OnChat;
        }

        private void OnLogon(int cookie, SovLogonEvents eventID, string message)
        {
            Add(cookie + " " + eventID + " " + message);
        }

        private void OnConnection(int cookie, SovConnectionEvents eventID, string message)
        {
            Add(cookie + " " + eventID + " " + message);
        }

        private void OnChat(int cookie, SovChatEvents eventID, long flags, long ping, string countrycode, short timezone, string username, string message)
        {
            Add(cookie + " " + eventID + " " + username + " " + message);
        }

        public void Add(string line)
        {
            lock (Lines)
            {
                Lines.Add(line);
                Monitor.PulseAll(Lines);
            }
        }

        /// <summary>
        /// Waits up to ten seconds for the line to be recorded.
        /// </summary>
        public void WaitFor(string line)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            lock (Lines)
            {
                while (!Lines.Contains(line) && DateTime.Now < end)
                {
                    Monitor.Wait(Lines, 100);
                }
                Assert.True(Lines.Contains(line), "Not seen: " + line + "\nSeen:\n" + string.Join("\n", Lines));
            }
        }

        public void Dispose()
        {
            Sovereign.SovLogonEvent -= OnLogon;
            Sovereign.SovConnectionEvent -= OnConnection;
            Sovereign.ChatEvent -= OnChat;
        }
    }
}
