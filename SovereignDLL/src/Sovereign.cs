using System;
using System.Collections.Generic;
using System.Text;

namespace SovereignDLL
{
    public static class Sovereign
    {
        #region Events

        public static event SovLogonEventHandler SovLogonEvent;

        public static event SovConnEventHandler SovConnectionEvent;

        public static event SovEventHandler SovAccountInfoUpdate;        

        public static event SovProfileEventHandler SovProfileData;

        public static event SovDataStreamEventHandler SovDataStream;

        public static event FriendsListHandler SovFriendsListUpdate;

        public static event ChatEventHandler ChatEvent;

        public static event IMEventHandler IMEvent;

        internal static void LogonEvent(int cookie, SovLogonEvents EventID, string Message)
        {
            if (SovLogonEvent != null)
            {
                SovLogonEvent(cookie, EventID, Message);
            }
        }

        internal static void ConnectionEvent(int cookie, SovConnectionEvents EventID, string Message)
        {
            if (SovConnectionEvent != null)
            {
                SovConnectionEvent(cookie, EventID, Message);
            }
        }

        internal static void eChatEvent(int cookie, SovChatEvents EventID, long Flags, long Ping, string CountryCode, short TZDiff, string Username, string Message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(cookie, EventID, Flags, Ping, CountryCode, TZDiff, Username, Message);
            }
        }

        internal static void eIMEvent(SovIMEvents EventID, int cookie, int sessionid, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(cookie, EventID, sessionid, flags, ping, countrycode, tzdiff, username, message);
            }
        }

        internal static void evAccountInfoUpdate(int cookie, string message)
        {
            if (SovAccountInfoUpdate != null)
            {
                SovAccountInfoUpdate(cookie, message);
            }
        }

        internal static void evProfileData(int cookie, string username, string field, string value)
        {
            if (SovProfileData != null)
            {
                SovProfileData(cookie, username, field, value);
            }
        }

        internal static void evDataStream(int cookie, DataStream stream)
        {
            if (SovDataStream != null)
            {
                SovDataStream(cookie, stream);
            }
        }

        internal static void evFriendsListUpdate(int cookie, string username, byte status, string message, string profileimage)
        {
            if (SovFriendsListUpdate != null)
            {
                SovFriendsListUpdate(cookie, username, status, message, profileimage);
            }
        }
        #endregion
        #region ClientInfo
        internal static string _ClientName = "SovereignDLL";
        internal static byte _ClientVersionMajor = 0;
        internal static byte _ClientVersionMinor = 0;
        internal static byte _ClientVersionRevision = 0;

        public static string ClientName 
        {
            set
            {
                if (value.Length > 20)
                {
                    _ClientName = value.Substring(0, 20);
                }
                else
                {
                    _ClientName = value;
                }
            }
            get
            { 
                return _ClientName; 
            } 
        }

        public static string ClientVersion
        {
            set
            {
                string[] a = value.Split('.');
                try
                {
                    _ClientVersionMajor = Convert.ToByte(a[0]);
                    _ClientVersionMinor = Convert.ToByte(a[1]);
                    _ClientVersionRevision = Convert.ToByte(a[2]);
                }
                catch (Exception)
                {
                    _ClientVersionMajor = 0;
                    _ClientVersionMinor = 0;
                    _ClientVersionRevision = 0;
                }
            }
            get
            {
                return _ClientVersionMajor.ToString() + "." + _ClientVersionMinor.ToString() + "." + _ClientVersionRevision.ToString();
            }
        }
        #endregion

        #region Managing Connections
        internal static List<SovConnection> Connections = new List<SovConnection>();

        /// <summary>
        /// Connect to Sovereign.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public static void Connect
            (
                int cookie,
                string username, 
                string password, 
                string emailaddress,                 
                SovConnectionType clienttype, 
                string homechannel
            )
        {
            Close(cookie);
            SovConnection conn = new SovConnection(cookie, username, password, emailaddress, (byte)clienttype, homechannel);
            conn.Connect();
            Connections.Add(conn);
        }

        /// <summary>
        /// Return a Connection class for an existing connection.
        /// </summary>
        /// <param name="cookie">Cookie of the connection.</param>
        public static SovConnection Connection(int cookie)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    return Connections[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Close the connection to Sovereign..
        /// </summary>
        public static void Close(int cookie)
        {
            try
            {
                for (int i = 0; i < Connections.Count; i++)
                {
                    if (Connections[i].Cookie == cookie)
                    {
                        Connections[i].Close();
                        Connections.RemoveAt(i);
                        GC.Collect();
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Chat Functions
        /// <summary>
        /// Used for both Private Chat and Instant Messaging
        /// </summary>
        /// <param name="sessionid"></param>
        /// <param name="username"></param>
        /// <param name="message"></param>
        public static void SendMessage(int cookie, int sessionid, string username, string message)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].SendMessage(sessionid, username, message);
                }
            }
        }

        /// <summary>
        /// Used for sending messages to Chat.
        /// </summary>
        /// <param name="message"></param>
        public static void SendMessage(int cookie, string message)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].SendMessage(message);
                }
            }
        }
        #endregion

        #region Profile Functions
        /// <summary>
        /// Retrieve profile data for a given username.
        /// </summary>
        /// <param name="username">Username of the account to retrieve information about.</param>
        /// <param name="fields">A string array of fields to lookup</param>
        public static void GetProfileData(int cookie, string username, string[] fields)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].GetProfileData(username, fields);
                }
            }
        }

        /// <summary>
        /// Set profile data for your account.
        /// </summary>
        /// <param name="username">Username of the account to update.</param>
        /// <param name="fields">A string array of field names.</param>
        /// <param name="values">A string array of field values.</param>
        public static void GetProfileData(int cookie, string username, string[] fields, string[] values)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].UpdateAccountInfo(username, fields, values);
                }
            }
        }
        #endregion

        #region DataStream Functions
        /// <summary>
        /// Send data to a certain user using data streams.
        /// </summary>
        /// <param name="typeid">The ID of the type of stream to send. (The protocol for which the stream will be sent in)</param>
        /// <param name="streamid">The ID of the stream to send. (A protocol may have many streams.)</param>
        /// <param name="sessionid">SessionID of the command or command-alias.</param>
        /// <param name="username">The username to send the stream to.</param>
        /// <param name="data">Data to send. (Ascii encoded Text Data)</param>
        public static void SendDataStream(int cookie, int dscookie, string username, short typeid, short streamid, int sessionid, string data)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].SendDataStream(dscookie, username, typeid, streamid, sessionid, data);
                }
            }
        }

        /// <summary>
        /// Send data to a certain user using data streams.
        /// </summary>
        /// <param name="typeid">The ID of the type of stream to send. (The protocol for which the stream will be sent in)</param>
        /// <param name="streamid">The ID of the stream to send. (A protocol may have many streams.)</param>
        /// <param name="sessionid">SessionID of the command or command-alias.</param>
        /// <param name="username">The username to send the stream to.</param>
        /// <param name="data">Data to send. (Binary Data)</param>
        public static void SendDataStream(int cookie, int dscookie, string username, short typeid, short streamid, int sessionid, byte[] data)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].SendDataStream(dscookie, username, typeid, streamid, sessionid, data);
                }
            }
        }        
        #endregion

        #region Friends Functions
        public static void AddFriend(int cookie, string username)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].AddFriend(username);
                }
            }
        }

        public static void RemoveFriend(int cookie, string username)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].RemoveFriend(username);
                }
            }
        }

        public static void GetFriends(int cookie)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].GetFriends();
                }
            }
        }

        public static void ClearFriends(int cookie)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].ClearFriends();
                }
            }
        }

        public static void SetStatus(int cookie, IMStatus status, string message, string profileImage)
        {
            for (int i = 0; i < Connections.Count; i++)
            {
                if (Connections[i].Cookie == cookie)
                {
                    Connections[i].SetStatus(status, message, profileImage);
                }
            }
        }

        #endregion
    }
}
