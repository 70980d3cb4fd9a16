/*
 * Decodes each incoming packet by its ID, answers through SovPacketBuffer and raises events on the
 * owning SovConnection, always passing Connection.Cookie. Logon follows the server's replies in
 * order. Packet 0x01 leads either to a hashing reply or to the locale, system and client-info
 * packets and then a 0x10 logon. A 0x10 response of "not found" sends account creation 0x11, whose
 * success resends the logon. Chat (0x22) and instant-message (0x32) packets go whole to helper
 * parsers. Stream pieces (0x60) are gathered in DataStreams until complete.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SovereignDLL
{
    class clsParse
    {
        SovConnection Connection;
        /// <summary>
        /// Partly received streams, matched by type, stream ID, sender and session. An entry lives
        /// across ParseData calls until its last piece arrives.
        /// </summary>
        List<DataStream> DataStreams = new List<DataStream>();

        public clsParse(SovConnection conn)
        {
            Connection = conn;
        }

        // attempt to parse the given data as a packet
        public void ParseData(byte[] data)
        {
            // Every exception is swallowed, so a short packet or a failing event handler produces
            // no further reply. Packets already sent before the failure stay sent.
            try
            {
                // One buffer builds several packets in turn below; each series of Insert calls
                // ends with SendPacket naming the packet ID.
                SovPacketBuffer spbNewPacket = new SovPacketBuffer(Connection);
                SovPacketParser spParser = new SovPacketParser(data);
                // Fields are read in sequence after the ID, so every Get call below must follow
                // the server's field order exactly.
                byte PacketID = spParser.GetPacketID();
                switch (PacketID)
                {
                    // SServerInfo
                    case 0x00:
                        // A 0x00 packet is answered with an empty 0x00 packet.
                        spbNewPacket.SendPacket(0x00);
                        break;
                    // SSwitchChannel
                    case 0x01:
                        // some details we don't need.
                        byte Version = spParser.GetByte(); // ver
                        byte HashMethod = spParser.GetByte(); // hash method, 0 or 1.

                        // Version 1 reports hashing to the host, keeps the hash-method byte in
                        // Connection.Vars and replies 0x02 with the single byte 1. Any other
                        // version sends client info and logs on at once.
                        if (Version == 1)
                        {
                            Connection.HashingRequired(Connection.Cookie);
                            Connection.Vars.HashMethod = HashMethod;
                            spbNewPacket.InsertByte(0x01);
                            spbNewPacket.SendPacket(0x02);
                        }
                        else
                        {
                            Connection.SendingClientInfo(Connection.Cookie);
                            // INSERT STRING 4 (locale)
                            TimeSpan tsDiff = DateTime.Now.ToLocalTime().Subtract(DateTime.Now.ToUniversalTime());
                            int iTZDiffHours = tsDiff.Hours;
                            // During daylight saving an hour is removed. In a UTC+1 zone in summer
                            // the difference is 2 and 1 is sent, with the DST flag byte set to 1
                            // right after.
                            if (DateTime.Now.IsDaylightSavingTime())
                            {
                                iTZDiffHours -= 1;
                            }
                            // A fixed four-character field written without a terminator, placed
                            // ahead of the hour offset in packet 0x03.
                            spbNewPacket.InsertNonNTString(" ASU");
                            spbNewPacket.InsertWORD(iTZDiffHours);
                            spbNewPacket.InsertByte(Convert.ToByte(DateTime.Now.IsDaylightSavingTime()));
                            spbNewPacket.SendPacket(0x03);

                            // Packet 0x04 carries the OS version, the first processor's ID and the
                            // memory size in MB.
                            spbNewPacket.InsertNTString(System.Environment.OSVersion.VersionString);
                            spbNewPacket.InsertNTString(Connection.Functions.GetProcessorID());
                            // The clamp keeps Convert.ToInt16 from overflowing; 16384 MB is sent
                            // as is, while 65536 MB becomes 32767.
                            spbNewPacket.InsertWORD(Convert.ToInt16(Math.Min(Connection.Functions.GetTotalMemoryMB(), short.MaxValue)));
                            spbNewPacket.SendPacket(0x04);

                            // Packet 0x05 carries the client name followed by the major, minor and
                            // revision bytes.
                            spbNewPacket.InsertNTString(Sovereign._ClientName);
                            spbNewPacket.InsertByte(Sovereign._ClientVersionMajor);
                            spbNewPacket.InsertByte(Sovereign._ClientVersionMinor);
                            spbNewPacket.InsertByte(Sovereign._ClientVersionRevision);
                            spbNewPacket.SendPacket(0x05);

                            Connection.LoggingOn(Connection.Cookie, Connection.Username);

                            // Names containing "@Genesis" send a SHA-1 of the upper-cased
                            // "name:password", where name is the part before "@Genesis". For
                            // "bob@Genesis" with password "pw", "BOB:PW" is hashed. An empty
                            // string takes the place of the swap list.
                            if (Connection.Username.IndexOf("@Genesis") > -1)
                            {
                                spbNewPacket.InsertNTString(Connection.Username);
                                spbNewPacket.InsertNTString(CalculateSHA1((Connection.Username.Substring(0, Connection.Username.IndexOf("@Genesis")) + ":" + Connection.Password).ToUpper(), Encoding.ASCII));
                                spbNewPacket.InsertNTString("");
                                spbNewPacket.InsertByte(Connection.ClientType);
                                spbNewPacket.SendPacket(0x10);
                            }
                            else
                            {
                                // Other names send the Encode result, with the encoded digits
                                // first and the swap list second, then the client type.
                                string[] EncodedPassword = Connection.Functions.Encode(Connection.Password);
                                spbNewPacket.InsertNTString(Connection.Username);
                                spbNewPacket.InsertNTString(EncodedPassword[1]);
                                spbNewPacket.InsertNTString(EncodedPassword[0]);
                                spbNewPacket.InsertByte(Connection.ClientType);
                                spbNewPacket.SendPacket(0x10);
                            }

                        }
                        break;
                    // SPing
                    case 0x0F:
                        // The four-byte value is echoed back unchanged in a 0x0F reply.
                        int LocalTime = spParser.GetDWORD();
                        spbNewPacket.InsertDWORD(LocalTime);
                        spbNewPacket.SendPacket(0x0F);
                        break;
                    // SLogOnResponse
                    case 0x10:
                        // The result byte picks the branch below. Reason is passed on to the host,
                        // and values outside 0 to 7 raise no event.
                        byte LogonResult = spParser.GetByte();
                        string Reason = spParser.GetString();
                        string extra = spParser.GetString();
                        switch (LogonResult)
                        {
                            // Client types 0 and 2 ask to join HomeChannel with packet 0x20, and
                            // type 1 sends nothing. LoggedOnAs is raised for every type once that
                            // is done.
                            case 0x00:
                                // checks out. all good, stuff to do. put your logon stuff here.
                                if (Connection.ClientType == 0 || Connection.ClientType == 2)
                                {
                                    spbNewPacket.InsertNTString(Connection.HomeChannel);
                                    spbNewPacket.SendPacket(0x20);
                                }
                                else if (Connection.ClientType == 1)
                                {
                                    // web/other connection, nothing needs to be sent for the channel switch?
                                }

                                Connection.LoggedOnAs(Connection.Cookie, Reason);
                                break;
                            case 0x01:
                                // not found, do new user stuff here.
                                Connection.CreatingAccount(Connection.Cookie, Reason);
                                // Account creation repeats the logon's password fields and appends
                                // the email address. Each Encode call shuffles anew, so the swap
                                // list differs between attempts.
                                string[] EncodedPassword = Connection.Functions.Encode(Connection.Password);
                                spbNewPacket.InsertNTString(Connection.Username);
                                spbNewPacket.InsertNTString(EncodedPassword[1]);
                                spbNewPacket.InsertNTString(EncodedPassword[0]);
                                spbNewPacket.InsertNTString(Connection.EmailAddress);
                                spbNewPacket.SendPacket(0x11);
                                break;
                            case 0x02:
                                Connection.InvalidPassword(Connection.Cookie);
                                break;
                            case 0x03:
                                Connection.InvalidLogonType(Connection.Cookie);
                                break;
                            case 0x04:
                                Connection.ClientCheckFailed(Connection.Cookie);
                                break;
                            case 0x05:
                                Connection.UsernameLocked(Connection.Cookie);
                                break;
                            case 0x06:
                                Connection.UsernameReserved(Connection.Cookie);
                                break;
                            case 0x07:
                                Connection.UsernameBanned(Connection.Cookie);
                                break;
                        }
                        break;
                    // SCreateAccountStatus
                    case 0x11:
                        // Result 0 raises AccountCreated and immediately sends a new 0x10 logon
                        // with the Encode form of the password. Results 1 to 5 each raise one
                        // event, and other values are ignored.
                        byte CreateResult = spParser.GetByte();
                        string reason = spParser.GetString();
                        switch (CreateResult)
                        {
                            case 0x00:
                                Connection.AccountCreated(Connection.Cookie);
                                string[] EncodedPassword = Connection.Functions.Encode(Connection.Password);                                
                                spbNewPacket.InsertNTString(Connection.Username);
                                spbNewPacket.InsertNTString(EncodedPassword[1]);
                                spbNewPacket.InsertNTString(EncodedPassword[0]);
                                spbNewPacket.InsertByte(Connection.ClientType);
                                spbNewPacket.SendPacket(0x10);
                                break;                            
                            case 0x01:
                                Connection.UsernameExists(Connection.Cookie);
                                break;                            
                            case 0x02:
                                Connection.UsernameReserved(Connection.Cookie);
                                break;                            
                            case 0x03:
                                Connection.UsernameBanned(Connection.Cookie);
                                break;                            
                            case 0x04:
                                Connection.PasswordMisformatted(Connection.Cookie);
                                break;                               
                            case 0x05:
                                Connection.InvalidEmailAddress(Connection.Cookie);
                                break;
                        }
                        break;
                    // SAccountInfo
                    case 0x12:
                        // Only the result byte is forwarded, as decimal text, so 3 arrives as "3".
                        byte AccountInfoResult = spParser.GetByte();
                        Connection.evAccountInfoUpdate(Connection.Cookie, AccountInfoResult.ToString());
                        break;
                    // SProfileData
                    case 0x13:
                        string username = spParser.GetString();
                        // The field count is a signed WORD, so a value of 0x8000 or above is
                        // negative and the loop reads nothing.
                        short fieldcount = spParser.GetWORD();
                        // C# evaluates arguments left to right, so each field's first string is
                        // read before its second.
                        for (int i = 0; i < fieldcount; i++)
                        {
                            // there is more than 1 info packet sent per packet.
                            Connection.evProfileData(Connection.Cookie, username, spParser.GetString(), spParser.GetString());
                        }
                        break;
                    // Chat event
                    case 0x22:
                        ParseChatEvent(data);
                        break;
                    // Friends list
                    case 0x24:
                        // Up to 255 entries, each read in argument order as string, byte, string,
                        // string.
                        byte friendcount = spParser.GetByte();
                        for (int i = 0; i < friendcount; i++)
                        {
                            Connection.evFriendsListUpdate(Connection.Cookie, spParser.GetString(), spParser.GetByte(), spParser.GetString(), spParser.GetString());
                        }
                        break;
                    // Instant message event
                    case 0x32:
                        ParseIMEvent(data);
                        break;
                    // SDataStream
                    case 0x60:
                        // Type 0x01 is a stream header. Any other value is a data piece for an
                        // incoming stream.
                        byte StreamPacketType = spParser.GetByte();
                        if (StreamPacketType == 0x01)
                        {
                            // this is the DataStream Header
                            short f1 = spParser.GetWORD();
                            // The header fields are read only to advance the parser; their values
                            // are not used.
                            short f2 = spParser.GetWORD();
                            int f3 = spParser.GetDWORD();
                            byte f4 = spParser.GetByte();
                            // Each header releases one queued outgoing item, the oldest, which is
                            // sent as 0x60 and removed from the queue.
                            if (Connection.DataStreamQueue.Count > 0)
                            {
                                Connection.DataStreamQueue[0].SendPacket(0x60);
                                Connection.DataStreamQueue.RemoveAt(0);
                            }
                        }
                        else
                        {
                            // This is a data packet of a Stream.
                            short b_type = spParser.GetWORD();
                            short b_stream = spParser.GetWORD();
                            int b_sessionid = spParser.GetDWORD();
                            string b_username = spParser.GetString();
                            int b_size = spParser.GetDWORD();
                            short b_datalen = spParser.GetWORD();  
                            // Reads exactly b_datalen characters, because the chunk is
                            // length-prefixed rather than terminated.
                            string b_data = spParser.GetString(b_datalen);
                            // The piece's total size only matters for the first piece of a stream,
                            // which fixes the buffer size.
                            ParseDataStream(b_type, b_stream, b_username, b_sessionid, b_size, b_data);
                        }

                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks up an unfinished stream with the same type, stream ID, sender and session, or
        /// creates one sized to totalsize. The piece is appended, and the stream is completed once
        /// enough characters have arrived. For example, a total of 1000 arriving as 400, 400 and
        /// 200 completes on the third piece.
        /// </summary>
        void ParseDataStream(short type, short stream, string user, int sessionid, int totalsize, string data)
        {
            DataStream CData = null;
            for (int i = 0; i < DataStreams.Count; i++)
            {
                if (DataStreams[i].TypeID == type)
                {
                    if (DataStreams[i].StreamID == stream)
                    {
                        if (DataStreams[i].UsernameFrom == user && DataStreams[i].SessionID == sessionid)
                        {
                            CData = DataStreams[i];
                            break;
                        }
                    }
                }
            }
            // A first piece with totalsize 0 and no data completes at once, since 0 >= 0.
            if (CData == null)
            {
                CData = new DataStream(type, stream, user, sessionid, totalsize);
                DataStreams.Add(CData);
            }
            // A piece that would overrun the buffer throws inside AddData. ParseData's catch then
            // ends handling, and the entry stays in the list.
            CData.AddData(data);

            // The stream is removed only after the handler returns. If the handler throws, the
            // entry stays in the list.
            if (CData.CurrentSize >= CData.TotalSize)
            {
                // stream has finished being sent.
                HandleDataStream(CData);
                DataStreams.Remove(CData);
            }
            // collect the garbage. 
            GC.Collect();
        }

        /// <summary>
        /// Passes the finished stream, with its whole buffer, to the host through evDataStream.
        /// </summary>
        void HandleDataStream(DataStream datastream)
        {            
            Connection.evDataStream(Connection.Cookie, datastream);
        }

        /// <summary>
        /// Reads a fixed layout before branching: event type WORD, flags and ping DWORDs, a
        /// four-character country code, a time-zone WORD, username and message. Every chat packet
        /// must carry all of these fields, even for events that use only some of them.
        /// </summary>
        void ParseChatEvent(byte[] data)
        {
            try
            {
                // Connection specific chat/general events.
                SovPacketParser spParser = new SovPacketParser(data);

                int EventType = spParser.GetWORD();
                long EventFlags = spParser.GetDWORD();
                long EventPing = spParser.GetDWORD();
                // Spaces are removed and the rest reversed, so "X YZ" becomes "ZYX".
                string EventCountryCode = Connection.Functions.ReverseString(spParser.GetString(4).Replace(" ", ""));
                short EventTZDiff = spParser.GetWORD();
                string EventUsername = spParser.GetString();
                string EventMessage = spParser.GetString();

                // Event types outside 0x00 to 0x0B match no case and are dropped.
                switch (EventType)
                {
                    // Channel Information Updated.
                    case 0x00:
                        Connection.CInfoUpdate(Connection.Cookie, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // User in channel
                    case 0x01:
                        Connection.CUserInChannel(Connection.Cookie, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // User joins channel
                    case 0x02:
                        Connection.CUserJoins(Connection.Cookie, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // User leaves channel                    
                    case 0x03:
                        Connection.CUserLeaves(Connection.Cookie, EventUsername);
                        break;
                    // Received an whisper.
                    case 0x04:
                        Connection.CWhisperFrom(Connection.Cookie, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // Sent a whisper.
                    case 0x05:
                        Connection.CWhisperTo(Connection.Cookie, EventUsername, EventMessage);                        
                        break;
                    // User talks
                    case 0x06:
                        Connection.CTalk(Connection.Cookie, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // User emotes
                    case 0x07:
                        Connection.CEmote(Connection.Cookie, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // You have joined a channel.
                    case 0x08:
                        Connection.CJoinedChannel(Connection.Cookie, EventFlags, EventMessage);                        
                        break;
                    // Channel broadcast
                    case 0x09:
                        Connection.CBroadcast(Connection.Cookie, EventUsername, EventMessage);
                        break;
                    // Information event
                    case 0x0A:
                        Connection.CInformation(Connection.Cookie, EventMessage);
                        break;
                    // Error event
                    case 0x0B:
                        Connection.CError(Connection.Cookie, EventMessage);
                        break;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the chat-event layout with a leading DWORD session ID, which is passed to every
        /// handler. Types 0 and 5 to 8 have no case here and are dropped.
        /// </summary>
        void ParseIMEvent(byte[] data)
        {
            try
            {
                // Instant message session events.
                SovPacketParser spParser = new SovPacketParser(data);

                // The session ID comes first, so every later field is offset by four bytes
                // compared with a chat event.
                int SessionID = spParser.GetDWORD();
                short EventType = spParser.GetWORD();
                long EventFlags = spParser.GetDWORD();
                long EventPing = spParser.GetDWORD();
                string EventCountryCode = Connection.Functions.ReverseString(spParser.GetString(4).Replace(" ", ""));
                short EventTZDiff = spParser.GetWORD();
                string EventUsername = spParser.GetString();
                string EventMessage = spParser.GetString();

                switch (EventType)
                {
                    // User in channel
                    case 0x01:
                        Connection.IUserInChannel(Connection.Cookie, SessionID, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // User joins channel
                    case 0x02:
                        Connection.IUserJoins(Connection.Cookie, SessionID, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // User leaves channel                    
                    case 0x03:
                        Connection.IUserLeaves(Connection.Cookie, SessionID, EventUsername);
                        break;
                    // Received an whisper.
                    case 0x04:
                        Connection.IMessageFrom(Connection.Cookie, SessionID, EventFlags, EventPing, EventCountryCode, EventTZDiff, EventUsername, EventMessage);
                        break;
                    // Channel broadcast
                    case 0x09:
                        Connection.IBroadcast(Connection.Cookie, SessionID, EventUsername, EventMessage);
                        break;
                    // Information event
                    case 0x0A:
                        Connection.IInformation(Connection.Cookie, SessionID, EventMessage);
                        break;
                    // Error event
                    case 0x0B:
                        Connection.IError(Connection.Cookie, SessionID, EventMessage);
                        break;
                }

            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Encodes the text with the given encoding (ASCII turns non-ASCII characters into '?') and
        /// hashes it with SHA-1.
        /// </summary>
        static string CalculateSHA1(string text, Encoding enc)
        {
            byte[] buffer = enc.GetBytes(text);
            System.Security.Cryptography.SHA1CryptoServiceProvider cryptoTransformSHA1 =
                new System.Security.Cryptography.SHA1CryptoServiceProvider();
            // BitConverter gives uppercase pairs such as "AB-CD-..."; removing the hyphens leaves
            // 40 hex digits.
            string hash = BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "");
            return hash;
        }
    }    
}
