/*
 * Collects one incoming stream into a buffer sized to its announced total. clsParse matches each
 * piece to an instance and appends it with AddData. Once CurrentSize reaches TotalSize, the
 * instance goes to the host, which reads the bytes with GetData or GetDataAsString.
 */
using System;

namespace SovereignDLL
{
    public class DataStream
    {
        // This class is used to receive and send Data Streams.
        public short TypeID;
        public short StreamID;
        public string UsernameFrom;
        public int SessionID;
        public int TotalSize;

        byte[] Data;
        internal int CurrentSize;

        int DataPointer = 0;

        public DataStream(short type, short stream, string username, int sessionid, int size)
        {
            this.TypeID = type;
            this.StreamID = stream;
            this.UsernameFrom = username;
            this.SessionID = sessionid;
            this.TotalSize = size;
            this.Data = new byte[size];
        }
        
        /// <summary>
        /// Each character is stored as one byte at DataPointer, keeping only its low eight bits.
        /// The pieces together must not exceed TotalSize, because a write past the end of the
        /// buffer throws.
        /// </summary>
        internal void AddData(string data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                this.Data[this.DataPointer] = (byte)Convert.ToChar(data.Substring(i, 1));
                this.DataPointer += 1;
            }
            this.CurrentSize += data.Length;
        }

        /// <summary>
        /// Get the datastream's data as a byte array.
        /// </summary>
        public byte[] GetData()
        {
            // Returns the buffer itself, so changes made by the caller alter this stream's data.
            return Data;
        }        

        /// <summary>
        /// Get the datastream's data as a ascii encoded string.
        /// </summary>
        public string GetDataAsString()
        {
            string DataAsString = "";
            // Walks the whole buffer, so bytes not yet filled show up as characters with code 0.
            for (int i = 0; i < Data.Length; i++)
            {
                DataAsString += Convert.ToString((char)Data[i]);
            }
            return DataAsString;
        }
    }
}
