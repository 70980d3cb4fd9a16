/*
 * Drives the Sovereign client's static calls against a stub SovServer and checks the resulting
 * event lines. xUnit builds a new instance per test, so each test gets its own server holding the
 * genesis account and its own SovEvents recorder. Cookies 1 and 2 stand for two client
 * connections; Dispose closes both, stops the server and detaches the recorder.
 * SovereignClientTests need no server: they check the client name and version rules, the two
 * payload parsers, and how logon error results map to events.
 */
using System;
using System.Collections.Generic;
using SovereignDLL;
using SovereignServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sovereign's public calls against a fresh stub server for each test.
    /// </summary>
    public class SovereignTests : IDisposable
    {
        private SovServer Server = new SovServer(new string[] { "genesis:secret" });
        /// <summary>
        /// Created as a field initializer, so the handlers are attached before the constructor
        /// starts the server.
        /// </summary>
        private SovEvents Events = new SovEvents();

        public SovereignTests()
        {
            Server.Start();
        }

        public void Dispose()
        {
            Sovereign.Close(1);
            Sovereign.Close(2);
            Server.Stop();
            Events.Dispose();
        }

        /// <summary>
        /// Connects to chat in Lobby and waits until the channel is joined.
        /// </summary>
        private void LogOn(int cookie, string username, string password)
        {
            Sovereign.Connect(cookie, username, password, username + "@example.org", SovConnectionType.Chat, "Lobby");
            // The joined-channel event carries an empty username, hence the two spaces before
            // Lobby.
            Events.WaitFor(cookie + " JoinedChannel  Lobby");
        }

        [Fact]
        public void FirstLogonCreatesTheAccountThenOnlyItsPasswordLogsOn()
        {
            LogOn(1, "alice", "pass1");
            Events.WaitFor("1 Info_CreatingAccount alice");
            // WaitFor also matches lines recorded earlier, so events raised during LogOn can still
            // be checked afterwards.
            Events.WaitFor("1 Info_AccountCreated ");
            Events.WaitFor("1 Info_LoggedOnAs alice");
            LogOn(2, "alice", "pass1");
            // Reconnects cookie 2 with a different password for the account that now exists, which
            // must be refused.
            Sovereign.Connect(2, "alice", "pass2", "", SovConnectionType.Chat, "Lobby");
            Events.WaitFor("2 Error_InvalidPassword ");
        }

        [Fact]
        public void GenesisLogonChecksTheHashOfNameAndPassword()
        {
            LogOn(1, "genesis@Genesis", "secret");
            Events.WaitFor("1 Info_LoggedOnAs genesis@Genesis");
            Sovereign.Connect(2, "genesis@Genesis", "wrong", "", SovConnectionType.Chat, "Lobby");
            Events.WaitFor("2 Error_InvalidPassword ");
        }

        [Fact]
        public void TwoUsersInAChannelTalkEmoteAndWhisper()
        {
            LogOn(1, "alice", "pass1");
            LogOn(2, "carol", "pass2");
            // The newcomer is told who is already present, while the earlier user gets a join
            // notice; both lines end with a space for the empty message.
            Events.WaitFor("2 UserInChannel alice ");
            Events.WaitFor("1 UserJoins carol ");
            Sovereign.SendMessage(1, "hello");
            Events.WaitFor("2 Talk alice hello");
            Sovereign.SendMessage(2, "/me waves");
            Events.WaitFor("1 Emote carol waves");
            Events.WaitFor("2 Emote carol waves");
            Sovereign.SendMessage(1, "/w carol psst");
            Events.WaitFor("1 WhisperTo carol psst");
            Events.WaitFor("2 WhisperFrom alice psst");
            Sovereign.SendMessage(2, "/w alice back");
            Events.WaitFor("2 WhisperTo alice back");
            Events.WaitFor("1 WhisperFrom carol back");
            // The error line has an empty username, hence the two spaces.
            Sovereign.SendMessage(1, "/w nobody hi");
            Events.WaitFor("1 Error  nobody is not logged on.");
            Sovereign.Close(2);
            Events.WaitFor("1 UserLeaves carol ");
        }

        [Fact]
        public void CloseIsLocalAndAStoppedServerIsRemote()
        {
            LogOn(1, "alice", "pass1");
            Sovereign.Close(1);
            // Close gives a local disconnection, while stopping the server below gives a remote
            // one.
            Events.WaitFor("1 Disconnected local");
            LogOn(2, "carol", "pass2");
            Server.Stop();
            Events.WaitFor("2 Disconnected remote");
        }

        [Fact]
        public void AnInstantMessageArrivesWithItsSessionID()
        {
            LogOn(1, "alice", "pass1");
            LogOn(2, "carol", "pass2");
            // The session ID chosen by the sender arrives unchanged, both at the recipient and on
            // the error for an unknown user.
            Sovereign.SendMessage(1, 42, "carol", "hi there");
            Events.WaitFor("2 IM MessageFrom 42 alice hi there");
            Sovereign.SendMessage(1, 43, "nobody", "hi");
            Events.WaitFor("1 IM Error 43  nobody is not logged on.");
        }

        [Fact]
        public void ProfileFieldsSetAreReadBack()
        {
            LogOn(1, "alice", "pass1");
            LogOn(2, "carol", "pass2");
            // Passing values sets the named fields and is answered with AccountInfo 0; the later
            // read without values returns each field, and the never-set Sex comes back empty.
            Sovereign.GetProfileData(1, "alice", new string[] { "Location", "Age" }, new string[] { "Here", "30" });
            Events.WaitFor("1 AccountInfo 0");
            Sovereign.GetProfileData(2, "alice", new string[] { "Location", "Age", "Sex" });
            Events.WaitFor("2 Profile alice Location=Here");
            Events.WaitFor("2 Profile alice Age=30");
            Events.WaitFor("2 Profile alice Sex=");
        }

        [Fact]
        public void FriendsAreAddedListedRemovedClearedAndSeeTheirStatus()
        {
            LogOn(1, "alice", "pass1");
            LogOn(2, "carol", "pass2");
            Sovereign.AddFriend(1, "carol");
            // A new friend is listed with status 0 and an empty message and image, hence the two
            // trailing spaces.
            Events.WaitFor("1 Friend carol 0  ");
            Sovereign.SetStatus(2, IMStatus.Away, "lunch", "cat.png");
            Events.WaitFor("1 Friend carol 1 lunch cat.png");
            Sovereign.AddFriend(1, "dave");
            Events.WaitFor("1 Friend dave 0  ");
            // Clearing before each step keeps earlier lines from satisfying the next WaitFor or
            // Seen.
            Events.Clear();
            Sovereign.GetFriends(1);
            Events.WaitFor("1 Friend carol 1 lunch cat.png");
            Events.WaitFor("1 Friend dave 0  ");
            Events.Clear();
            Sovereign.RemoveFriend(1, "carol");
            // Removing a friend resends the list, which now holds only dave.
            Events.WaitFor("1 Friend dave 0  ");
            Assert.False(Events.Seen("1 Friend carol 1 lunch cat.png"));
            Events.Clear();
            Sovereign.ClearFriends(1);
            // ClearFriends emptied the list, so adding erin lists her alone.
            Sovereign.AddFriend(1, "erin");
            Events.WaitFor("1 Friend erin 0  ");
            Assert.False(Events.Seen("1 Friend dave 0  "));
        }

        [Fact]
        public void DataStreamsArriveWholeWithTheSendersName()
        {
            LogOn(1, "alice", "pass1");
            LogOn(2, "carol", "pass2");
            // 2500 characters in three distinct runs, so the received TotalSize and text show that
            // the stream arrived complete and in order.
            string text = new string('a', 1024) + new string('b', 1024) + new string('c', 452);
            Sovereign.SendDataStream(1, 7, "carol", 1, 2, 99, text);
            Events.WaitFor("2 DataStream alice 2500");
            byte[] data = new byte[1500];
            for (int i = 0; i < data.Length; i++)
            {
                // i % 251 yields values 0 to 250 that keep shifting across the 1500 bytes, so a
                // misplaced or repeated piece would not compare equal.
                data[i] = (byte)(i % 251);
            }
            Sovereign.SendDataStream(1, 8, "carol", 1, 3, 99, data);
            Events.WaitFor("2 DataStream alice 1500");
            Assert.Equal(2, Events.Streams.Count);
            Assert.Equal(text, Events.Streams[0].GetDataAsString());
            Assert.Equal(data, Events.Streams[1].GetData());
        }
    }

    public class SovereignClientTests
    {
        [Fact]
        public void ClientNameKeepsTwentyCharsAndAMalformedVersionIsZero()
        {
            Sovereign.ClientName = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // Names longer than twenty characters are cut to their first twenty.
            Assert.Equal("ABCDEFGHIJKLMNOPQRST", Sovereign.ClientName);
            Sovereign.ClientVersion = "1.2.3";
            Assert.Equal("1.2.3", Sovereign.ClientVersion);
            Sovereign.ClientVersion = "1.x";
            Assert.Equal("0.0.0", Sovereign.ClientVersion);
        }

        [Fact]
        public void PayloadParsersKeepTheirByteOrderAndShortReadRules()
        {
            byte[] payload = { 0xFF, 0xFE, 0x01, 0x00, 0x00, 0x80, (byte)'h', (byte)'i', 0, 0x7F };
            // SovParser reads WORDs low byte first, so FF FE is 0xFEFF, signed -257, and 01 00 00
            // 80 is 0x80000001, signed -2147483647. GetString consumes the zero byte, which leaves
            // one byte. GetWORD then returns 0 and GetByteArray(2) returns empty without consuming
            // it, so GetByte still reads 0x7F and a string at the end is empty.
            SovParser sp = new SovParser(payload);
            Assert.Equal(-257, sp.GetWORD());
            Assert.Equal(-2147483647, sp.GetDWORD());
            Assert.Equal("hi", sp.GetString());
            Assert.Equal(0, sp.GetWORD());
            Assert.Empty(sp.GetByteArray(2));
            Assert.Equal(0x7F, sp.GetByte());
            Assert.Equal("", sp.GetString());
            // DataStreamParser reads the WORD high byte first, so FF FE gives -2, but it still
            // reads the DWORD low byte first. GetString(1) takes a fixed length, and a short DWORD
            // read again yields 0 and leaves 0x7F in place.
            DataStreamParser dp = new DataStreamParser(payload);
            Assert.Equal(-2, dp.GetWORD());
            Assert.Equal(-2147483647, dp.GetDWORD());
            Assert.Equal("h", dp.GetString(1));
            Assert.Equal("i", dp.GetString());
            Assert.Equal(0, dp.GetDWORD());
            Assert.Equal(0x7F, dp.GetByte());
        }

        [Theory]
        [InlineData(0x01, 1, SovLogonEvents.Error_HashingRequired)]
        [InlineData(0x10, 3, SovLogonEvents.Error_InvalidLogonType)]
        [InlineData(0x10, 4, SovLogonEvents.Error_ClientCheckFailed)]
        [InlineData(0x10, 5, SovLogonEvents.Error_UsernameLocked)]
        [InlineData(0x10, 6, SovLogonEvents.Error_UsernameReserved)]
        [InlineData(0x10, 7, SovLogonEvents.Error_UsernameBanned)]
        [InlineData(0x11, 2, SovLogonEvents.Error_UsernameReserved)]
        [InlineData(0x11, 3, SovLogonEvents.Error_UsernameBanned)]
        [InlineData(0x11, 4, SovLogonEvents.Error_PasswordRequirements)]
        [InlineData(0x11, 5, SovLogonEvents.Error_InvalidEmailAddress)]
        public void EachErrorResultRaisesItsLogonEvent(byte packetID, byte result, SovLogonEvents expected)
        {
            // Feeds the parser a raw packet of the ID, a 16-bit length of 5 that counts the
            // header, the result byte and one zero byte; each ID and result pair must raise
            // exactly one logon event.
            SovConnection conn = new SovConnection(9, "alice", "pass1", "", 0, "Lobby");
            List<SovLogonEvents> raised = new List<SovLogonEvents>();
            conn.LogonEvent += (eventID, message) => raised.Add(eventID);
            conn.Parse.ParseData(new byte[] { packetID, 5, 0, result, 0 });
            Assert.Equal(expected, Assert.Single(raised));
        }
    }
}
