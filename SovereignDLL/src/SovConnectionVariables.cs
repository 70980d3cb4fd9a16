/*
 * Holds each connection's fixed server address and port, its credentials and state, and the
 * helpers, callbacks and socket that the other parts of the class share.
 */
using System;

namespace SovereignDLL
{
    public partial class SovConnection
    {
        //Connection Info
        private const string
            ServerIP = "chat.example";
        private const int
            ServerPort = 2180;
        internal int
            Cookie;
        public string
            Username,
            Password,
            EmailAddress;
        public byte
            ClientType;
        public bool
            Connected;
        internal clsParse
            Parse;
        internal ConnectionVariables
            Vars;
        internal clsFunctions
            Functions;
        public SovPacketBuffer
            PacketBuffer;
        private AsyncCallback
            cbConnect,
            cbData;
        /// <summary>
        /// Set once a disconnect has been reported; Connect clears it.
        /// </summary>
        private bool
            Disconnected_RunOnce;
        public System.Net.Sockets.Socket
            sckSOV;
    }
}
