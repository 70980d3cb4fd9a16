/*
 * Records every static Sovereign event as one text line, so tests can wait for exact strings. The
 * constructor attaches the handlers and Dispose detaches them. Detaching is required because the
 * events are static and would otherwise keep feeding a finished test's recorder. Handlers append
 * under a lock on Lines and pulse it, while WaitFor sleeps on the same monitor until a matching
 * line appears or ten seconds pass.
 */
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
        /// <summary>
        /// Shared between the event handlers and the waiting test, so every read and write happens
        /// under a lock on the list itself.
        /// </summary>
        private List<string> Lines = new List<string>();
        /// <summary>
        /// Received streams in arrival order, kept so tests can compare their contents.
        /// </summary>
        public List<DataStream> Streams = new List<DataStream>();

        public SovEvents()
        {
            Sovereign.SovLogonEvent += OnLogon;
            Sovereign.SovConnectionEvent += OnConnection;
            Sovereign.ChatEvent += OnChat;
            Sovereign.IMEvent += OnIM;
            Sovereign.SovAccountInfoUpdate += OnAccountInfo;
            Sovereign.SovProfileData += OnProfile;
            Sovereign.SovFriendsListUpdate += OnFriend;
            Sovereign.SovDataStream += OnDataStream;
        }

        private void OnLogon(int cookie, SovLogonEvents eventID, string message)
        {
            // An empty message still leaves a trailing space, as in "1 Info_AccountCreated ".
            Add(cookie + " " + eventID + " " + message);
        }

        private void OnConnection(int cookie, SovConnectionEvents eventID, string message)
        {
            Add(cookie + " " + eventID + " " + message);
        }

        private void OnChat(int cookie, SovChatEvents eventID, long flags, long ping, string countrycode, short timezone, string username, string message)
        {
            // Flags, ping, country and timezone are dropped; an empty username gives two spaces,
            // as in "1 Error  nobody is not logged on.".
            Add(cookie + " " + eventID + " " + username + " " + message);
        }

        private void OnIM(int cookie, SovIMEvents eventID, int sessionID, long flags, long ping, string countrycode, short timezone, string username, string message)
        {
            // The IM marker keeps IM lines apart from chat lines that use the same event name.
            Add(cookie + " IM " + eventID + " " + sessionID + " " + username + " " + message);
        }

        private void OnAccountInfo(int cookie, string message)
        {
            Add(cookie + " AccountInfo " + message);
        }

        private void OnProfile(int cookie, string username, string field, string value)
        {
            // An unset field still gives a line ending in "=", as in "2 Profile alice Sex=".
            Add(cookie + " Profile " + username + " " + field + "=" + value);
        }

        private void OnFriend(int cookie, string username, byte status, string message, string profileimage)
        {
            Add(cookie + " Friend " + username + " " + status + " " + message + " " + profileimage);
        }

        private void OnDataStream(int cookie, DataStream stream)
        {
            Streams.Add(stream);
            // The stream is stored before its line is added, so once WaitFor sees the line, the
            // stream is already in Streams.
            Add(cookie + " DataStream " + stream.UsernameFrom + " " + stream.TotalSize);
        }

        public void Add(string line)
        {
            lock (Lines)
            {
                Lines.Add(line);
                // Wakes any waiting WaitFor at once instead of after its 100 ms poll.
                Monitor.PulseAll(Lines);
            }
        }

        /// <summary>
        /// Forgets the lines recorded so far.
        /// </summary>
        public void Clear()
        {
            lock (Lines)
            {
                Lines.Clear();
            }
        }

        /// <summary>
        /// An exact match on lines already recorded, with no waiting; tests use it to prove a line
        /// is absent.
        /// </summary>
        public bool Seen(string line)
        {
            lock (Lines)
            {
                return Lines.Contains(line);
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
                    // Wait releases the lock so handlers can add lines; the timeout rechecks the
                    // deadline even when nothing pulses.
                    Monitor.Wait(Lines, 100);
                }
                // On timeout the failure message lists every line that was recorded, to show what
                // arrived instead.
                Assert.True(Lines.Contains(line), "Not seen: " + line + "\nSeen:\n" + string.Join("\n", Lines));
            }
        }

        public void Dispose()
        {
            Sovereign.SovLogonEvent -= OnLogon;
            Sovereign.SovConnectionEvent -= OnConnection;
            Sovereign.ChatEvent -= OnChat;
            Sovereign.IMEvent -= OnIM;
            Sovereign.SovAccountInfoUpdate -= OnAccountInfo;
            Sovereign.SovProfileData -= OnProfile;
            Sovereign.SovFriendsListUpdate -= OnFriend;
            Sovereign.SovDataStream -= OnDataStream;
        }
    }
}
