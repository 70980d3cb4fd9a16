/*
 * Reads typed values one after another from a received packet's bytes, using a cursor that starts
 * at offset 3; the packet ID is read separately from offset 0. Each getter advances the shared
 * cursor by what it consumed, so calls must follow the packet's field order. Byte, WORD, DWORD and
 * string reads that would pass the end return 0 or an empty string without moving the cursor.
 * Multi-byte integers are little-endian.
 */
using System;

namespace SovereignDLL
{
	class SovPacketParser
	{
		private byte[] Data;
		/// <summary>
		/// Starting at 3 makes the first getter skip the ID byte and the two bytes after it.
		/// </summary>
		private int Position = 3;

		public SovPacketParser(byte [] data)
		{
			Data = data;
		}

		public byte GetPacketID()
		{
			return Data[0];
		}

		public byte GetByte()
		{
			if (Data.Length - Position < 1)
			{
				return 0;
			}

			byte toReturn = Data[Position];
			Position++;

			return toReturn;
		}

		public short GetWORD()
		{
			if (Data.Length - Position < 2)
			{
				return 0;
			}

			short toReturn = ShortFromWORD(Data[Position], Data[Position + 1]);
			Position += 2;

			return toReturn;
		}

		public int GetDWORD()
		{
			if (Data.Length - Position < 4)
			{
				return 0;
			}

			int toReturn = IntFromDWORD(Data[Position], Data[Position + 1], Data[Position + 2], Data[Position + 3]);
			Position += 4;

			return toReturn;
		}

		public string GetString()
		{
			if (Data.Length - Position < 1)
			{
				return "";
			}

			string toReturn = "";

			try
			{
				// Stops at a zero byte or the array end; for bytes 'h','i',0 the result is "hi"
				// and the cursor moves by 3.
				for (int i = Position; (i <= Data.GetUpperBound(0) && Data[i] != 0); i++)
				{
					toReturn += Convert.ToChar(Data[i]).ToString();
				}

				Position += (toReturn.Length + 1);
			}
			catch (Exception)
			{
				toReturn = "";
			}

			return toReturn;

		}

		public string GetString(int Length)
		{
			if (Data.Length - (Position + Length) < 0)
			{
				return "";
			}

			string toReturn = "";

			try
			{
				for (int i = Position; (i <= Data.GetUpperBound(0) && toReturn.Length < Length); i++)
				{
					toReturn += Convert.ToChar(Data[i]).ToString();
				}

				Position += toReturn.Length;
			}
			catch (Exception)
			{
				toReturn = "";
			}

			return toReturn;
		}

		public string GetString (int Start, int Length)
		{
			if (Data.Length - (Start + Length) < 0)
			{
				return "";
			}

			string toReturn = "";

			try
			{
				for (int i = Start; (i <= Data.GetUpperBound (0) && toReturn.Length < Length); i++)
				{
					toReturn += Convert.ToChar (Data [i]).ToString ();
				}

				// Unlike the other getters, this one sets the cursor to the absolute offset just
				// past the text it read.
				Position = Start + toReturn.Length;
			}
			catch (Exception)
			{
				toReturn = "";
			}

			return toReturn;
		}

		public byte [] GetByteArray (int Length)
		{
			byte [] toReturn = new byte [Length];

			try
			{
				// If the copy fails, the result stays all zeros, but the cursor below still moves
				// by Length.
				Array.Copy (Data, Position, toReturn, 0, Length);
			}
			catch (Exception)
			{
			}

			Position += toReturn.Length;

			return toReturn;
		}


		private Int16 ShortFromWORD(byte b0, byte b1)
		{
			Int16 temp0 = b1;
			Int16 temp1 = b0;

			// The bytes 0x34, 0x12 give 0x1234; results from 0x8000 upward become negative through
			// the Int16 cast.
			temp1 = (Int16)(temp1 + (temp0 * 256));

			return temp1;
		}

		private Int32 IntFromDWORD(byte b0, byte b1, byte b2, byte b3)
		{
			Int32 temp0 = b3;
			Int32 temp1 = b2;
			Int32 temp2 = b1;
			Int32 temp3 = b0;

			// The bytes 01 00 00 00 give 1; in the default unchecked context, a b3 of 0x80 or more
			// wraps the sum to a negative value.
			temp3 = temp3 + (temp2 * 256) + (temp1 * 256 * 256) + (temp0 * 256 * 256 * 256);

			return temp3;	
		}
	}
}
