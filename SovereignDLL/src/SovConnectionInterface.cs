/*
 * Drives one TCP connection to the chat server. Connect starts an asynchronous connect, and its
 * callback posts the first receive, sends the opening packet and reports Connected. Each receive
 * callback appends bytes to bBuffer, cuts out every complete packet for Parse.ParseData and posts
 * the next receive. The public senders build a SovPacketBuffer and send it under a packet id,
 * while large data streams are split into chunks that partly wait in DataStreamQueue. Disconnected
 * and Close share Disconnected_RunOnce, so a session reports its end once.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Management;

namespace SovereignDLL
{
    public partial class SovConnection
    {
        #region "Connection Interface"
        public string HomeChannel = "";
        /// <summary>
        /// Fixed 512-byte target for each receive. A fresh array replaces it before every new
        /// receive is posted.
        /// </summary>
        private byte[] bBuf = new byte[512];
        /// <summary>
        /// Bytes received but not yet parsed. It may end in a partial packet, which is kept until
        /// more data arrives.
        /// </summary>
        private byte[] bBuffer = new byte[0];
        
        /// <summary>
        /// Filled, in order, by SendDataStream with every chunk packet that is not sent
        /// immediately.
        /// </summary>
        internal List<SovPacketBuffer> DataStreamQueue = new List<SovPacketBuffer>();
        /// <summary>
        /// Chunk size in chars or bytes. With this size, 2500 units of data become chunks of 1024,
        /// 1024 and 452.
        /// </summary>
        private int maxDataStreamLength = 1024;
        
        public SovConnection(int cookie, string username, string password, string emailaddress, byte clienttype, string homechannel)
        {
            Cookie = cookie;
            Username = username;
            Password = password;
            EmailAddress = emailaddress;
            ClientType = clienttype;
            HomeChannel = homechannel;
            // The callbacks are built once here and reused by every BeginConnect and BeginReceive
            // on this connection.
            cbConnect = new AsyncCallback(SOVConnected);
            cbData = new AsyncCallback(SOVDataArrival);
            Parse = new clsParse(this);
            Vars = new ConnectionVariables();
            Functions = new clsFunctions(this);
            PacketBuffer = new SovPacketBuffer(this);
        }
        
        public void Connect()
        {
            // Reset so that the disconnect of this new socket is reported even if an earlier
            // socket's was.
            Disconnected_RunOnce = false;
            sckSOV = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPHostEntry ipHostInfo = Dns.Resolve(ServerIP);
            // Only the first resolved address is tried.
            IPEndPoint ipEndPoint = new IPEndPoint(ipHostInfo.AddressList[0], ServerPort);
            sckSOV.BeginConnect(ipEndPoint, cbConnect, sckSOV);
            // Raised as soon as the connect is started, before it completes or fails.
            Connecting(Cookie);
        }

        private void SOVConnected(IAsyncResult asyn)
        {
            SovPacketBuffer SendBuffer = new SovPacketBuffer(this);
            try
            {
                sckSOV.BeginReceive(bBuf, 0, bBuf.Length, SocketFlags.None, cbData, null);
                // The opening packet has id 0x01 and a single zero byte as its payload.
                SendBuffer.InsertByte(0);
                SendBuffer.SendPacket(0x01);
                eConnected(Cookie);
            }
            catch (SocketException)
            {
                // A SocketException is reported as a remote disconnect. Any other exception is
                // dropped, and no Connected event is raised.
                Disconnected();
                return;
            }
            catch (Exception)
            {
                return;
            }
        }

        internal void Disconnected()
        {
            try
            {
                sckSOV.Close();
            }
            catch (Exception)
            {
            }

            // Several paths call this for one socket, such as a zero-length read, a bad packet
            // size or a failed re-post of the receive. The flag lets only the first of them report
            // to listeners.
            if (!Disconnected_RunOnce)
            {
                Disconnected_RunOnce = true;
                Disconnected(Cookie, "remote");
                Connected = false;
            }
        }

        private void SOVDataArrival(IAsyncResult asyn)
        {
            try
            {
                int DataLength = sckSOV.EndReceive(asyn);
                // A zero-length read means the peer closed the connection, and no new receive is
                // posted.
                if (DataLength == 0)
                {
                    Disconnected();
                    return;
                }

                int Offset = bBuffer.Length;
                // New bytes are appended after any leftover partial packet.
                Array.Resize(ref bBuffer, bBuffer.Length + DataLength);
                Array.Copy(bBuf, 0, bBuffer, Offset, DataLength);

                short PacketSize = 0;
                if (bBuffer.Length >= 3)
                {
                    // Bytes 1 and 2 hold the packet size. That size counts the whole packet
                    // including these header bytes, since exactly that many bytes are cut from
                    // offset 0.
                    PacketSize = Functions.ShortFromWORD(bBuffer[1], bBuffer[2]);
                }
                // A packet is cut only when the three header bytes and the whole packet are
                // buffered. With 10 bytes buffered and a size of 6, six bytes are parsed and four
                // remain; if the next size reads 8, the loop stops and those four bytes wait for
                // the next receive.
                while (bBuffer.Length >= 3 && bBuffer.Length >= PacketSize)
                {
                    // A size of zero would leave the buffer unchanged and loop forever, so a zero
                    // or negative size drops the connection instead.
                    if (PacketSize < 1)
                    {
                        Disconnected();
                        return;
                    }
                    byte[] Packet = new byte[PacketSize];
                    Array.Copy(bBuffer, 0, Packet, 0, PacketSize);
                    // The remainder is shifted to the front before the array shrinks, so bBuffer
                    // always starts at a packet boundary.
                    Array.Copy(bBuffer, PacketSize, bBuffer, 0, bBuffer.Length - PacketSize);
                    Array.Resize(ref bBuffer, bBuffer.Length - PacketSize);
                    Parse.ParseData(Packet);

                    // With fewer than three bytes left, PacketSize keeps its old value, but the
                    // loop condition then ends the loop anyway.
                    if (bBuffer.Length >= 3)
                    {
                        PacketSize = Functions.ShortFromWORD(bBuffer[1], bBuffer[2]);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
            // This is reached after parsing and after any exception from it, so the receive is
            // re-posted even when a packet failed to parse.
            bBuf = new byte[512];
            try
            {
                sckSOV.BeginReceive(bBuf, 0, bBuf.Length, SocketFlags.None, cbData, null);
            }
            catch (Exception)
            {
                // A failed re-post, which also happens once the socket has been closed, ends the
                // connection.
                Disconnected();
            }
        }
        
        public void Close()
        {
            try
            {
                // Reported before the socket closes: closing ends the pending receive, which
                // would report "remote" first.
                if (Connected && !Disconnected_RunOnce)
                {
                    Disconnected_RunOnce = true;
                    Disconnected(Cookie, "local");
                    Connected = false;
                }

                try
                {
                    sckSOV.Close();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Packet 49 carries the session id, the username and the message, in that order.
        /// </summary>
        internal void SendMessage(int sessionid, string username, string message)
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertDWORD(sessionid);
            snd.InsertNTString(username);
            snd.InsertNTString(message);
            snd.SendPacket(49);
        }
        /// <summary>
        /// Packet 33 carries only the message text.
        /// </summary>
        internal void SendMessage(string message)
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertNTString(message);
            snd.SendPacket(33);
        }
        /// <summary>
        /// Packet 19 holds the username, a WORD count of fields and then each field name.
        /// </summary>
        public void GetProfileData(string username, string[] fields)
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertNTString(username);
            snd.InsertWORD((short)fields.Length);
            for (int i = 0; i <= fields.GetUpperBound(0); i++)
            {
                snd.InsertNTString(fields[i]);
            }
            snd.SendPacket(19);
        }
        public void UpdateAccountInfo(string username, string[] fields, string[] values)
        {
            // Arrays of different lengths send nothing and report nothing. Otherwise packet 18
            // holds the count followed by each field and its value.
            if (fields.Length != values.Length)
            {
                return;
            }
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertWORD((short)fields.Length);
            for (int i = 0; i <= fields.GetUpperBound(0); i++)
            {
                snd.InsertNTString(fields[i]);
                snd.InsertNTString(values[i]);
            }
            snd.SendPacket(18);
        }
        public void SendDataStream(int dscookie, string username, short typeid, short streamid, int sessionid, string data)
        {
            try
            {
                // datalen is the full length before splitting, and it is written into every chunk.
                // The WORD after it holds that chunk's own length.
                int datalen = data.Length;
                List<string> datapackets = new List<string>();
                // Empty data yields no chunks, so nothing is sent or queued. A null string throws
                // here, and the catch below swallows the exception.
                while (data.Length > 0)
                {
                    if (data.Length > maxDataStreamLength)
                    {
                        datapackets.Add(data.Substring(0, maxDataStreamLength));
                        data = data.Substring(maxDataStreamLength);
                    }
                    else
                    {
                        datapackets.Add(data);
                        data = "";
                    }
                }
                List<SovPacketBuffer> packets = new List<SovPacketBuffer>();
                for (int i = 0; i < datapackets.Count; i++)
                {
                    SovPacketBuffer pb = new SovPacketBuffer(this);
                    pb.InsertDWORD(dscookie);
                    pb.InsertWORD(typeid);
                    pb.InsertWORD(streamid);
                    pb.InsertDWORD(sessionid);
                    pb.InsertNTString(username);
                    pb.InsertDWORD(datalen);
                    pb.InsertWORD((short)datapackets[i].Length);
                    // Chunk text is written without a terminator, since the preceding WORD already
                    // gives its length.
                    pb.InsertNonNTString(datapackets[i]);
                    packets.Add(pb);
                }
                // Only the first chunk is sent immediately, and only when nothing is queued. All
                // other chunks wait in DataStreamQueue in their original order, queued before the
                // first goes out, since the server's answer to it sends the next one.
                SovPacketBuffer first = null;
                if (DataStreamQueue.Count == 0 && packets.Count > 0)
                {
                    first = packets[0];
                    packets.RemoveAt(0);
                }
                while (packets.Count > 0)
                {
                    DataStreamQueue.Add(packets[0]);
                    packets.RemoveAt(0);
                }
                if (first != null)
                {
                    first.SendPacket(96);
                }
                // A collection is forced after every call, whether or not any chunks were queued.
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
        public void SendDataStream(int dscookie, string username, short typeid, short streamid, int sessionid, byte[] data)
        {
            try
            {
                // Uses the same packet layout and queuing as the string overload, with raw bytes
                // in place of the text.
                int datalen = data.Length;
                // Sliced from a copy, so the caller's array is left as it was.
                data = (byte[])data.Clone();
                List<byte[]> datapackets = new List<byte[]>();
                while(data.Length > 0)
                {
                    if(data.Length > maxDataStreamLength)
                    {
                        byte[] packet = new byte[maxDataStreamLength];
                        Array.Copy(data, packet, packet.Length);
                        // The unsent tail is moved to the front of the copy and the copy is shrunk,
                        // so each pass takes the next slice from index 0.
                        Array.Copy(data, maxDataStreamLength, data, 0, data.Length - maxDataStreamLength);
                        Array.Resize(ref data, data.Length - maxDataStreamLength);
                        datapackets.Add(packet);
                    }
                    else
                    {
                        byte[] packet = new byte[data.Length];
                        Array.Copy(data, packet, packet.Length);
                        Array.Resize(ref data, 0);
                        datapackets.Add(packet);
                    }
                }
                List<SovPacketBuffer> packets = new List<SovPacketBuffer>();
                for (int i = 0; i < datapackets.Count; i++)
                {
                    SovPacketBuffer pb = new SovPacketBuffer(this);
                    pb.InsertDWORD(dscookie);
                    pb.InsertWORD(typeid);
                    pb.InsertWORD(streamid);
                    pb.InsertDWORD(sessionid);
                    pb.InsertNTString(username);
                    pb.InsertDWORD(datalen);
                    pb.InsertWORD((short)datapackets[i].Length);
                    pb.InsertByteArray(datapackets[i]);
                    packets.Add(pb);
                }
                SovPacketBuffer first = null;
                if (DataStreamQueue.Count == 0 && packets.Count > 0)
                {
                    first = packets[0];
                    packets.RemoveAt(0);
                }
                while (packets.Count > 0)
                {
                    DataStreamQueue.Add(packets[0]);
                    packets.RemoveAt(0);
                }
                if (first != null)
                {
                    first.SendPacket(96);
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Packet 35 carries every friends-list request: a zero DWORD, then an action byte, where 1
        /// adds, 2 removes, 0 lists and 3 clears. Only add and remove append a username.
        /// </summary>
        public void AddFriend(string username)
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertDWORD(0);
            snd.InsertByte(1);
            snd.InsertNTString(username);
            snd.SendPacket(35);
        }
        public void RemoveFriend(string username)
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertDWORD(0);
            snd.InsertByte(2);
            snd.InsertNTString(username);
            snd.SendPacket(35);
        }
        public void GetFriends()
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertDWORD(0);
            snd.InsertByte(0);
            snd.SendPacket(35);
        }
        public void ClearFriends()
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertDWORD(0);
            snd.InsertByte(3);
            snd.SendPacket(35);
        }
        /// <summary>
        /// Packet 48 holds the IMStatus value as a single byte, followed by the status message and
        /// the profile image.
        /// </summary>
        public void SetStatus(IMStatus status, string message, string profileImage)
        {
            SovPacketBuffer snd = new SovPacketBuffer(this);
            snd.InsertByte((byte)status);
            snd.InsertNTString(message);
            snd.InsertNTString(profileImage);
            snd.SendPacket(48);
        }
        #endregion
    }
}
