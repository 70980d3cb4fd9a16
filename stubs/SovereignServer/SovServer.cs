// Stand-in for the Sovereign chat server, which cannot be had here: a small working server written
// from what SovereignDLL sends and parses. Accounts live in memory while it runs.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SovereignDLL;

namespace SovereignServer
{
    /// <summary>
    /// Serves SovereignDLL clients on 127.0.0.1: logon, account creation, channels and chat,
    /// instant messages, profiles, friends and status, and data streams.
    /// Packets are [id byte][WORD length of the whole packet, low byte first][body].
    /// </summary>
    public class SovServer
    {
        #region "Fields"

        /// <summary>
        /// The port SovConnection connects to.
        /// </summary>
        public const int Port = 2180;

        private TcpListener Listener = new TcpListener(IPAddress.Loopback, Port);

        /// <summary>
        /// Guards the clients and accounts: one packet is handled at a time.
        /// </summary>
        private object Lock = new object();

        private List<SovClient> Clients = new List<SovClient>();

        private Dictionary<string, SovAccount> Accounts = new Dictionary<string, SovAccount>();

        /// <summary>
        /// Genesis account names, without "@Genesis", and the SHA1 hex of "NAME:PASSWORD".
        /// </summary>
        private Dictionary<string, string> GenesisHashes = new Dictionary<string, string>();

        #endregion

        #region "Starting and stopping"

        /// <summary>
        /// Each entry name:password is a Genesis account.
        /// </summary>
        public SovServer(string[] genesisAccounts)
        {
            foreach (string account in genesisAccounts)
            {
                string name = account.Substring(0, account.IndexOf(':'));
                byte[] hash = new SHA1CryptoServiceProvider().ComputeHash(Encoding.ASCII.GetBytes(account.ToUpper()));
                GenesisHashes[name] = BitConverter.ToString(hash).Replace("-", "");
            }
        }

        public void Start()
        {
            Listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening and closes every connection.
        /// </summary>
        public void Stop()
        {
            Listener.Stop();
            lock (Lock)
            {
                foreach (SovClient client in Clients)
                {
                    client.Socket.Close();
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    SovClient client = new SovClient(Listener.AcceptSocket());
                    lock (Lock)
                    {
                        Clients.Add(client);
                    }
                    new Thread(() => Receive(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() closed the listener.
            }
        }

        /// <summary>
        /// Reads whole packets until the connection ends, then takes the client out of its channel.
        /// </summary>
        private void Receive(SovClient client)
        {
            try
            {
                byte[] header = new byte[3];
                while (Read(client.Socket, header))
                {
                    byte[] body = new byte[header[1] + (header[2] << 8) - 3];
                    if (!Read(client.Socket, body))
                    {
                        break;
                    }
                    lock (Lock)
                    {
                        Handle(client, header[0], new SovParser(body));
                    }
                }
            }
            catch (Exception)
            {
                // The connection was closed or broken.
            }
            lock (Lock)
            {
                Clients.Remove(client);
                LeaveChannel(client);
            }
            client.Socket.Close();
        }

        /// <summary>
        /// Fills the buffer from the socket; false when the peer closed first.
        /// </summary>
        private static bool Read(Socket socket, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = socket.Receive(buffer, done, buffer.Length - done, SocketFlags.None);
                if (n == 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }

        #endregion

        #region "Packets"

        private void Handle(SovClient client, byte id, SovParser p)
        {
            SovPacketBuffer pb = new SovPacketBuffer();
            switch (id)
            {
                // Protocol version 0, hash method 0: no hashing required.
                case 0x01:
                    pb.InsertByte(0);
                    pb.InsertByte(0);
                    client.Send(0x01, pb);
                    break;
                case 0x03:
                    client.Country = p.GetString(4);
                    client.TimeZone = p.GetWORD();
                    client.DaylightSaving = p.GetByte();
                    break;
                case 0x04:
                    client.OSVersion = p.GetString();
                    client.ProcessorID = p.GetString();
                    client.MemoryMB = p.GetWORD();
                    break;
                case 0x05:
                    client.ClientName = p.GetString();
                    client.ClientVersion = p.GetByte() + "." + p.GetByte() + "." + p.GetByte();
                    break;
                // The client echoes the tick count it was sent after logon.
                case 0x0F:
                    client.Ping = Environment.TickCount - p.GetDWORD();
                    break;
                case 0x10:
                    LogOn(client, p.GetString(), p.GetString(), p.GetString());
                    break;
                case 0x11:
                    CreateAccount(client, p.GetString(), p.GetString(), p.GetString(), p.GetString());
                    break;
                case 0x12:
                    UpdateProfile(client, p);
                    break;
                case 0x13:
                    SendProfile(client, p);
                    break;
                case 0x20:
                    JoinChannel(client, p.GetString());
                    break;
                case 0x21:
                    Chat(client, p.GetString());
                    break;
                // DWORD 0, then the action byte: 0 list, 1 add, 2 remove, 3 clear.
                case 0x23:
                    p.GetDWORD();
                    Friends(client, p.GetByte(), p.GetString());
                    break;
                case 0x30:
                    SetStatus(client, p.GetByte(), p.GetString(), p.GetString());
                    break;
                case 0x31:
                    InstantMessage(client, p.GetDWORD(), p.GetString(), p.GetString());
                    break;
                case 0x60:
                    ForwardDataStream(client, p);
                    break;
            }
        }

        /// <summary>
        /// Answers 0x10: 0 with the account's name, 1 for an unknown name, 2 for a wrong password.
        /// </summary>
        private void LogOn(SovClient client, string username, string digits, string swaps)
        {
            byte result = 2;
            if (username.IndexOf("@Genesis") > -1)
            {
                string hash;
                if (GenesisHashes.TryGetValue(username.Substring(0, username.IndexOf("@Genesis")), out hash) && hash == digits)
                {
                    if (!Accounts.ContainsKey(username))
                    {
                        Accounts[username] = new SovAccount(username, "");
                    }
                    result = 0;
                }
            }
            else if (!Accounts.ContainsKey(username))
            {
                result = 1;
            }
            else if (Accounts[username].Digits == Decode(digits, swaps))
            {
                result = 0;
            }
            SovPacketBuffer pb = new SovPacketBuffer();
            pb.InsertByte(result);
            pb.InsertNTString(username);
            pb.InsertNTString("");
            client.Send(0x10, pb);
            if (result == 0)
            {
                client.Account = Accounts[username];
                pb = new SovPacketBuffer();
                pb.InsertDWORD(Environment.TickCount);
                client.Send(0x0F, pb);
            }
        }

        /// <summary>
        /// Answers 0x11: 1 when the name is taken, else 0 once the account is stored.
        /// </summary>
        private void CreateAccount(SovClient client, string username, string digits, string swaps, string emailaddress)
        {
            SovPacketBuffer pb = new SovPacketBuffer();
            if (Accounts.ContainsKey(username))
            {
                pb.InsertByte(1);
            }
            else
            {
                Accounts[username] = new SovAccount(username, Decode(digits, swaps));
                Accounts[username].EmailAddress = emailaddress;
                pb.InsertByte(0);
            }
            pb.InsertNTString(username);
            client.Send(0x11, pb);
        }

        /// <summary>
        /// Undoes clsFunctions.Encode as far as it goes: each digit is sent plus 10, and the 20
        /// swaps as position pairs plus 50; undoing the swaps in reverse order gives the digits.
        /// </summary>
        private static string Decode(string digits, string swaps)
        {
            char[] code = new char[digits.Length];
            for (int i = 0; i < digits.Length; i++)
            {
                code[i] = (char)('0' + digits[i] - 10);
            }
            for (int i = swaps.Length / 2 - 1; i >= 0; i--)
            {
                int r1 = swaps[2 * i] - 50;
                int r2 = swaps[2 * i + 1] - 50;
                char temp = code[r1];
                code[r1] = code[r2];
                code[r2] = temp;
            }
            return new string(code);
        }

        #endregion

        #region "Channels and chat"

        /// <summary>
        /// The joiner gets JoinedChannel, then UserInChannel for each user there; they get UserJoins.
        /// </summary>
        private void JoinChannel(SovClient client, string channel)
        {
            LeaveChannel(client);
            SendChatEvent(client, 8, null, channel);
            foreach (SovClient other in InChannel(channel))
            {
                SendChatEvent(client, 1, other, "");
                SendChatEvent(other, 2, client, "");
            }
            client.Channel = channel;
        }

        /// <summary>
        /// The others in the client's channel get UserLeaves.
        /// </summary>
        private void LeaveChannel(SovClient client)
        {
            string channel = client.Channel;
            client.Channel = null;
            foreach (SovClient other in InChannel(channel))
            {
                SendChatEvent(other, 3, client, "");
            }
        }

        /// <summary>
        /// "/me text" emotes to the channel, "/w name text" whispers, anything else talks to the others.
        /// </summary>
        private void Chat(SovClient client, string text)
        {
            if (text.StartsWith("/me "))
            {
                foreach (SovClient other in InChannel(client.Channel))
                {
                    SendChatEvent(other, 7, client, text.Substring(4));
                }
            }
            else if (text.StartsWith("/w "))
            {
                string[] words = text.Substring(3).Split(new char[] { ' ' }, 2);
                string message = words.Length > 1 ? words[1] : "";
                SovClient target = Find(words[0]);
                if (target == null)
                {
                    SendChatEvent(client, 11, null, words[0] + " is not logged on.");
                }
                else
                {
                    SendChatEvent(client, 5, target, message);
                    SendChatEvent(target, 4, client, message);
                }
            }
            else
            {
                foreach (SovClient other in InChannel(client.Channel))
                {
                    if (other != client)
                    {
                        SendChatEvent(other, 6, client, text);
                    }
                }
            }
        }

        /// <summary>
        /// The clients in the channel; none for null.
        /// </summary>
        private List<SovClient> InChannel(string channel)
        {
            return Clients.FindAll(c => channel != null && c.Channel == channel);
        }

        /// <summary>
        /// The logged-on client with that name, or null.
        /// </summary>
        private SovClient Find(string username)
        {
            return Clients.Find(c => c.Account != null && c.Account.Name == username);
        }

        /// <summary>
        /// 0x22: WORD event, then the user's details (zeros for none) and the message.
        /// </summary>
        private static void SendChatEvent(SovClient to, short eventID, SovClient user, string message)
        {
            SovPacketBuffer pb = new SovPacketBuffer();
            pb.InsertWORD(eventID);
            InsertUser(pb, user);
            pb.InsertNTString(message);
            to.Send(0x22, pb);
        }

        /// <summary>
        /// DWORD flags, DWORD ping, the 4 country chars as the user sent them, WORD time zone, name.
        /// </summary>
        private static void InsertUser(SovPacketBuffer pb, SovClient user)
        {
            pb.InsertDWORD(0);
            pb.InsertDWORD(user == null ? 0 : user.Ping);
            pb.InsertNonNTString(user == null ? "    " : user.Country);
            pb.InsertWORD(user == null ? 0 : user.TimeZone);
            pb.InsertNTString(user == null ? "" : user.Account.Name);
        }

        #endregion

        #region "Instant messages, profiles, friends and data streams"

        /// <summary>
        /// The named user gets MessageFrom with the session id; an unknown name gives the sender an Error.
        /// </summary>
        private void InstantMessage(SovClient client, int sessionid, string username, string message)
        {
            SovClient target = Find(username);
            if (target == null)
            {
                SendIMEvent(client, sessionid, 11, null, username + " is not logged on.");
            }
            else
            {
                SendIMEvent(target, sessionid, 4, client, message);
            }
        }

        /// <summary>
        /// 0x32: DWORD session id, WORD event, then the user's details and the message.
        /// </summary>
        private static void SendIMEvent(SovClient to, int sessionid, short eventID, SovClient user, string message)
        {
            SovPacketBuffer pb = new SovPacketBuffer();
            pb.InsertDWORD(sessionid);
            pb.InsertWORD(eventID);
            InsertUser(pb, user);
            pb.InsertNTString(message);
            to.Send(0x32, pb);
        }

        /// <summary>
        /// 0x12: stores the field/value pairs in the sender's account and answers status 0.
        /// </summary>
        private void UpdateProfile(SovClient client, SovParser p)
        {
            short count = p.GetWORD();
            for (int i = 0; i < count; i++)
            {
                string field = p.GetString();
                client.Account.Profile[field] = p.GetString();
            }
            SovPacketBuffer pb = new SovPacketBuffer();
            pb.InsertByte(0);
            client.Send(0x12, pb);
        }

        /// <summary>
        /// 0x13: answers the name, the count and each field with the account's value ("" when unset).
        /// </summary>
        private void SendProfile(SovClient client, SovParser p)
        {
            string username = p.GetString();
            short count = p.GetWORD();
            SovAccount account;
            Accounts.TryGetValue(username, out account);
            SovPacketBuffer pb = new SovPacketBuffer();
            pb.InsertNTString(username);
            pb.InsertWORD(count);
            for (int i = 0; i < count; i++)
            {
                string field = p.GetString();
                string value;
                pb.InsertNTString(field);
                pb.InsertNTString(account != null && account.Profile.TryGetValue(field, out value) ? value : "");
            }
            client.Send(0x13, pb);
        }

        /// <summary>
        /// Adds, removes or clears the sender's friends, then sends the whole list.
        /// </summary>
        private void Friends(SovClient client, byte action, string username)
        {
            List<string> friends = client.Account.Friends;
            if (action == 1 && !friends.Contains(username))
            {
                friends.Add(username);
            }
            else if (action == 2)
            {
                friends.Remove(username);
            }
            else if (action == 3)
            {
                friends.Clear();
            }
            SendFriends(client, friends);
        }

        /// <summary>
        /// Stores the sender's status; each connected user who has the sender as a friend gets it.
        /// </summary>
        private void SetStatus(SovClient client, byte status, string message, string profileimage)
        {
            client.Account.Status = status;
            client.Account.StatusText = message;
            client.Account.ProfileImage = profileimage;
            foreach (SovClient other in Clients.FindAll(c => c.Account != null && c.Account.Friends.Contains(client.Account.Name)))
            {
                SendFriends(other, new List<string> { client.Account.Name });
            }
        }

        /// <summary>
        /// 0x24: count byte, then per friend: name, status byte, status text, profile image.
        /// </summary>
        private void SendFriends(SovClient to, List<string> friends)
        {
            SovPacketBuffer pb = new SovPacketBuffer();
            pb.InsertByte((byte)friends.Count);
            foreach (string username in friends)
            {
                SovAccount friend;
                if (!Accounts.TryGetValue(username, out friend))
                {
                    friend = new SovAccount(username, "");
                }
                pb.InsertNTString(username);
                pb.InsertByte(friend.Status);
                pb.InsertNTString(friend.StatusText);
                pb.InsertNTString(friend.ProfileImage);
            }
            to.Send(0x24, pb);
        }

        /// <summary>
        /// Forwards a chunk to the recipient with the sender's name (byte 0), then answers the
        /// sender (byte 1) so that its next queued chunk follows.
        /// </summary>
        private void ForwardDataStream(SovClient client, SovParser p)
        {
            p.GetDWORD();
            short type = p.GetWORD();
            short stream = p.GetWORD();
            int sessionid = p.GetDWORD();
            SovClient target = Find(p.GetString());
            int total = p.GetDWORD();
            short length = p.GetWORD();
            SovPacketBuffer pb = new SovPacketBuffer();
            if (target != null)
            {
                pb.InsertByte(0);
                pb.InsertWORD(type);
                pb.InsertWORD(stream);
                pb.InsertDWORD(sessionid);
                pb.InsertNTString(client.Account.Name);
                pb.InsertDWORD(total);
                pb.InsertWORD(length);
                pb.InsertByteArray(p.GetByteArray(length));
                target.Send(0x60, pb);
                pb = new SovPacketBuffer();
            }
            pb.InsertByte(1);
            pb.InsertWORD(type);
            pb.InsertWORD(stream);
            pb.InsertDWORD(sessionid);
            pb.InsertByte(0);
            client.Send(0x60, pb);
        }

        #endregion
    }

    /// <summary>
    /// One connection and what its client has told the server.
    /// </summary>
    class SovClient
    {
        public Socket Socket;
        /// <summary>
        /// Null until logged on.
        /// </summary>
        public SovAccount Account;
        public string Channel;
        public string Country = "    ";
        public short TimeZone;
        public byte DaylightSaving;
        public string OSVersion, ProcessorID, ClientName, ClientVersion;
        public short MemoryMB;
        public int Ping;

        public SovClient(Socket socket)
        {
            Socket = socket;
        }

        /// <summary>
        /// Sends the buffer's bytes as one packet with that id; a closed connection is ignored.
        /// </summary>
        public void Send(byte id, SovPacketBuffer body)
        {
            byte[] data = body.GetBuffer();
            byte[] packet = new byte[data.Length + 3];
            packet[0] = id;
            packet[1] = (byte)(packet.Length & 0xFF);
            packet[2] = (byte)(packet.Length >> 8);
            data.CopyTo(packet, 3);
            try
            {
                Socket.Send(packet);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// An account, kept in memory.
    /// </summary>
    class SovAccount
    {
        public string Name;
        /// <summary>
        /// The password's digits as clsFunctions.Encode gives them, before its swaps.
        /// </summary>
        public string Digits;
        public string EmailAddress = "";
        public Dictionary<string, string> Profile = new Dictionary<string, string>();
        public List<string> Friends = new List<string>();
        /// <summary>
        /// The last status set with 0x30: an IMStatus value, Online (0) until then.
        /// </summary>
        public byte Status;
        public string StatusText = "", ProfileImage = "";

        public SovAccount(string name, string digits)
        {
            Name = name;
            Digits = digits;
        }
    }
}
