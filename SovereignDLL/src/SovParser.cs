/*
 * Reads values from a byte array through a forward-moving cursor, returning 0, an empty string or
 * an empty array when too few bytes remain. Unlike DataStreamParser, it reads both two- and
 * four-byte values low byte first. Its fixed-length strings take every byte, including zeros, and
 * one overload reads from an absolute start and moves the cursor there.
 */
using System;

namespace SovereignDLL
{
    public class SovParser
    {
        private byte[] Data;
        private int Position = 0;

        public SovParser(byte[] data)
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
                for (int i = Position; i <= Data.GetUpperBound(0) && Data[i] != 0x00; i++)
                {
                    result = result + Convert.ToChar(Data[i]).ToString();
                }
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
            // The whole length must fit before anything is read; otherwise "" is returned and the
            // cursor stays where it was.
            if (Data.Length - (Position + Length) < 0) return "";
            string result = "";
            try
            {
                // Zero bytes are copied as chars too, so exactly Length chars come back.
                for (int i = Position; i <= Data.GetUpperBound(0) && result.Length < Length; i++)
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
        public string GetString(int Start, int Length)
        {
            // Only the upper end is checked. A negative Start passes this test, throws on the
            // first index, and the catch returns "" with the cursor unchanged.
            if (Data.Length - (Start + Length) < 0) return "";
            string result = "";
            try
            {
                for (int i = Start; i <= Data.GetUpperBound(0) && result.Length < Length; i++)
                {
                    result = result + Convert.ToChar(Data[i]).ToString();
                }
                // The cursor moves to just past the read, wherever it was before. A Length of 0
                // moves it to Start.
                Position = Start + result.Length;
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
            short i0 = b1;
            short i1 = b0;

            // Combines the bytes low byte first and wraps the result into the signed range. Bytes
            // 0xFE, 0xFF give 254 + (short)65280, which is 254 - 256 = -2.
            i1 = (short)(i1 + (short)(i0 * 256));

            return i1;
        }
        private int IntFromDWORD(byte b0, byte b1, byte b2, byte b3)
        {
            int i0 = Convert.ToInt32(b3);
            int i1 = Convert.ToInt32(b2);
            int i2 = Convert.ToInt32(b1);
            int i3 = Convert.ToInt32(b0);
            // Also low byte first, so bytes 00 01 00 00 give 256.
            i3 = i3 + (i2 * 256) + (i1 * 256 * 256) + (i0 * 256 * 256 * 256);
            return i3;
        }
    }
}
