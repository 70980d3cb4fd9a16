/*
 * Assembles one outgoing packet at a time in a growing byte array and writes it to the
 * connection's socket. Inserts append little-endian fields after a reserved three-byte header.
 * SendPacket then writes the packet ID and total length into that header, sends the buffer, and
 * resets it for the next packet.
 */
using System;
using System.Net.Sockets;

namespace SovereignDLL
{
    public class SovPacketBuffer
    {
        SovConnection Connection;
        byte[] Buffer = new byte[0];

        public SovPacketBuffer(SovConnection client)
        {
            Connection = client;
            // Reserves the three header bytes that SendPacket fills; every insert lands after
            // them.
            Buffer = new byte[3];
        }

        public SovPacketBuffer()
        {
        }

        /// <summary>
        /// Keeps only the low 16 bits, low byte first: 0x12345 gives {0x45, 0x23}.
        /// </summary>
        byte[] MakeWORD(long value)
        {
            byte b2 = (byte)((value & 0xFF00L) >> 8);
            byte b1 = (byte)(value & 255);
            byte[] data = new byte[2];
            data[0] = b1;
            data[1] = b2;
            return data;
        }

        /// <summary>
        /// Same little-endian split over 32 bits: 0x01020304 gives {4, 3, 2, 1}, and higher bits
        /// are dropped.
        /// </summary>
        byte[] MakeDWORD(long value)
        {
            byte b4 = (byte)((value & 0xFF000000L) >> 0x18);
            byte b3 = (byte)((value & 0xFF0000L) >> 0x10);
            byte b2 = (byte)((value & 0xFF00L) >> 8);
            byte b1 = (byte)(value & 255);
            byte[] data = new byte[4];
            data[0] = b1;
            data[1] = b2;
            data[2] = b3;
            data[3] = b4;
            return data;
        }

        public void InsertWORD(long data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + 2);
            byte[] A = MakeWORD(data);
            for (int i = 0; i <= A.GetUpperBound(0); i++)
            {
                Buffer[len++] = A[i];
            }
        }

        public void InsertDWORD(long data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + 4);
            byte[] A = MakeDWORD(data);
            for (int i = 0; i <= A.GetUpperBound(0); i++)
            {
                Buffer[len++] = A[i];
            }
        }

        public void InsertData(string data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                // Only each character's low 8 bits survive, and no terminator is written.
                Buffer[len++] = (byte)Convert.ToChar(data.Substring(i, 1));
            }
        }

        public void InsertByte(byte data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + 1);
            Buffer[len] = data;
        }

        public void InsertByteArray(byte[] data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + data.GetUpperBound(0) + 1);
            Array.Copy(data, 0, Buffer, len, data.Length);
        }

        public void InsertNTString(string data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + data.Length + 1);
            for (int i = 0; i < data.Length; i++)
            {
                Buffer[len++] = (byte)Convert.ToChar(data.Substring(i, 1));
            }
            // The zero terminator fills the extra slot reserved by the resize.
            Buffer[len] = 0;
        }

        public void InsertNonNTString(string data)
        {
            int len = Buffer.Length;
            Array.Resize(ref Buffer, len + data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                Buffer[len++] = (byte)Convert.ToChar(data.Substring(i, 1));
            }
        }

        public void SendPacket(byte PacketID)
        {
            // The length counts the three header bytes too, so an ID plus one WORD of payload is
            // sent as {id, 5, 0}; lengths over 65535 wrap in 16 bits.
            byte[] data = MakeWORD(Buffer.Length);
            Buffer[0] = PacketID;
            Buffer[1] = data[0];
            Buffer[2] = data[1];
            // Send failures are swallowed and the buffer is reset anyway, so a failed packet is
            // dropped.
            try
            {
                Connection.sckSOV.Send(Buffer);                
            }
            catch (Exception)
            {
            }
            Buffer = new byte[3];
        }

        /// <summary>
        /// Returns the live array, not a copy; later inserts replace Buffer through Array.Resize,
        /// so the returned array stops tracking it.
        /// </summary>
        public byte[] GetBuffer()
        {
            return Buffer;
        }
    }
}
