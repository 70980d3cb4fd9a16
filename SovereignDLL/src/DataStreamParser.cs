/*
 * Reads values in sequence from a byte array through a cursor that each Get method advances by
 * what it consumed. When too few bytes remain, a read returns 0, an empty string or an empty array
 * and leaves the cursor where it was, so a short packet yields defaults rather than an exception.
 * Two-byte values are read high byte first, while four-byte values are read low byte first.
 */
using System;

namespace SovereignDLL
{
    public class DataStreamParser
    {
        private byte[] Data;
        /// <summary>
        /// Index of the next unread byte. It only moves forward, and it can pass the end of Data
        /// after an unterminated string.
        /// </summary>
        private int Position = 0;

        public DataStreamParser(byte[] data)
        {
            this.Data = data;
        }

        public byte GetByte()
        {
            if (Data.Length - Position < 1) return 0;
            byte result = Data[Position];
            Position = Position + 1;
            return result;
        }
        public short GetWORD()
        {
            if (Data.Length - Position < 2) return 0;
            short result = ShortFromWORD(Data[Position], Data[Position + 1]);
            Position = Position + 2;
            return result;
        }
        public int GetDWORD()
        {
            if (Data.Length - Position < 4) return 0;
            int result = IntFromDWORD(Data[Position], Data[Position + 1], Data[Position + 2], Data[Position + 3]);
            Position = Position + 4;
            return result;
        }
        public string GetString()
        {
            if (Data.Length - Position < 1) return "";
            string result = "";
            try
            {
                // Stops at the first zero byte or at the array's end, and each byte becomes the
                // char with the same code.
                for (int i = Position; i <= Data.GetUpperBound(0) && Data[i] != 0x00; i++)
                {
                    result = result + Convert.ToChar(Data[i]).ToString();
                }
                // The +1 steps over the zero terminator, so for "ab\0" the cursor moves by 3. With
                // no terminator the cursor lands one past the end, and every later read returns
                // its default.
                Position = Position + result.Length + 1;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }
        public string GetString(int Length)
        {
            if (Data.Length - Position < 1) return "";
            string result = "";
            try
            {
                // Stops at a zero byte, the array's end or Length chars, whichever comes first,
                // and a zero byte is not consumed. On "ab\0cd" with Length 4 it returns "ab" and
                // the cursor moves by 2, still resting on the zero.
                for (int i = Position; i <= Data.GetUpperBound(0) && Data[i] != 0x00 && result.Length < Length; i++)
                {
                    result = result + Convert.ToChar(Data[i]).ToString();
                }
                Position = Position + result.Length;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }
        public byte[] GetByteArray(int Length)
        {
            if (Length < 0 || Data.Length - Position < Length) return new byte[0];
            byte[] result = new byte[Length];
            try
            {
                Array.Copy(Data, Position, result, 0, Length);
            }
            catch (Exception)
            {
            }
            Position = Position + result.Length;
            return result;
        }

        private short ShortFromWORD(byte b0, byte b1)
        {
            short result = 0;
            try
            {
                // Combines the bytes high byte first, so bytes 0x12, 0x34 give 0x1234.
                result = Convert.ToInt16((b0 << 8) + b1);
            }
            catch (OverflowException)
            {
                int x = (b0 << 8) + b1;
                // Sums above 32767 overflow Int16, so 65536 is subtracted to bring them into the
                // negative range. Bytes 0xFF, 0xFE give 65534, which becomes -2.
                result = Convert.ToInt16(x - Convert.ToInt32(UInt16.MaxValue) - 1);
            }
            return result;
        }
        private int IntFromDWORD(byte b0, byte b1, byte b2, byte b3)
        {
            int i0 = Convert.ToInt32(b3);
            int i1 = Convert.ToInt32(b2);
            int i2 = Convert.ToInt32(b1);
            int i3 = Convert.ToInt32(b0);
            // b0 is the lowest byte, so bytes 01 00 00 00 give 1.
            i3 = i3 + (i2 * 256) + (i1 * 256 * 256) + (i0 * 256 * 256 * 256);
            return i3;
        }
    }
}
