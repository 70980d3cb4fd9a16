/*
 * Raises the connection's logon, connection, chat, instant-message, account, profile, data-stream
 * and friends-list notifications. Each internal method first invokes this instance's public event
 * when it has subscribers. It then passes the same values, with the connection's cookie added, to
 * the matching member of Sovereign, so a host can listen on either the object or Sovereign.
 * Instance events never receive the cookie. Methods whose notification carries fewer values fill
 * the unused slots with 0 or an empty string, so every chat or IM notification keeps one shape.
 */
using System.Net.Sockets;
using System.Management;

namespace SovereignDLL
{
    public partial class SovConnection
    {
        #region "Events"
        /// <summary>
        /// Logon outcomes. Subscribers get the event code together with the username for LoggingOn,
        /// LoggedOnAs and CreatingAccount, and an empty string for every other code.
        /// </summary>
        public event SovLogonEvent LogonEvent;

        /// <summary>
        /// Each helper tests its event for subscribers before invoking it, because invoking a C#
        /// event that has no handlers throws a NullReferenceException. The forward to Sovereign
        /// runs either way.
        /// </summary>
        internal void HashingRequired(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_HashingRequired, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_HashingRequired, "");
        }
        internal void LoggingOn(int cookie, string username)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Info_LoggingOn, username);
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Info_LoggingOn, username);
        }
        /// <summary>
        /// The only logon helper that changes state. Connected is set before either listener is
        /// told, so a handler reading Connected during this notification sees true.
        /// </summary>
        internal void LoggedOnAs(int cookie, string username)
        {
            Connected = true;
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Info_LoggedOnAs, username);
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Info_LoggedOnAs, username);
        }
        internal void CreatingAccount(int cookie, string username)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Info_CreatingAccount, username);
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Info_CreatingAccount, username);
        }
        internal void InvalidPassword(int cookie)
        {

            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_InvalidPassword, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_InvalidPassword, "");
        }
        internal void InvalidLogonType(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_InvalidLogonType, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_InvalidLogonType, "");
        }
        internal void ClientCheckFailed(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_ClientCheckFailed, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_ClientCheckFailed, "");
        }
        internal void UsernameLocked(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_UsernameLocked, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_UsernameLocked, "");
        }
        internal void UsernameReserved(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_UsernameReserved, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_UsernameReserved, "");
        }
        internal void AccountCreated(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Info_AccountCreated, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Info_AccountCreated, "");
        }
        internal void UsernameExists(int cookie)
        {

            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_UsernameExists, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_UsernameExists, "");
        }
        internal void UsernameBanned(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_UsernameBanned, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_UsernameBanned, "");
        }
        /// <summary>
        /// Reported under the PasswordRequirements code rather than a code matching the method's
        /// name.
        /// </summary>
        internal void PasswordMisformatted(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_PasswordRequirements, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_PasswordRequirements, "");
        }
        internal void InvalidEmailAddress(int cookie)
        {
            if (LogonEvent != null)
            {
                LogonEvent(SovLogonEvents.Error_InvalidEmailAddress, "");
            }
            Sovereign.LogonEvent(cookie, SovLogonEvents.Error_InvalidEmailAddress, "");
        }

        /// <summary>
        /// Socket lifecycle notifications. Only Disconnected carries text, which is the reason
        /// supplied by its caller: "remote" or "local".
        /// </summary>
        public event SovConnEvent ConnectionEvent;

        internal void SendingClientInfo(int cookie)
        {
            if (ConnectionEvent != null)
            {
                ConnectionEvent(SovConnectionEvents.SendingClientInfo, "");
            }
            Sovereign.ConnectionEvent(cookie, SovConnectionEvents.SendingClientInfo, "");
        }
        internal void Connecting(int cookie)
        {
            if (ConnectionEvent != null)
            {
                ConnectionEvent(SovConnectionEvents.Connecting, "");
            }
            Sovereign.ConnectionEvent(cookie, SovConnectionEvents.Connecting, "");
        }
        /// <summary>
        /// A method named Connected would clash with the bool field Connected on this class,
        /// because C# forbids a method and a field of the same name in one type.
        /// </summary>
        internal void eConnected(int cookie)
        {
            if (ConnectionEvent != null)
            {
                ConnectionEvent(SovConnectionEvents.Connected, "");
            }
            Sovereign.ConnectionEvent(cookie, SovConnectionEvents.Connected, "");
        }
        /// <summary>
        /// The overload taking a cookie and a reason. The parameterless Disconnected and Close each
        /// call it only while Disconnected_RunOnce is false and then set the flag, so a connection
        /// reports its end once.
        /// </summary>
        internal void Disconnected(int cookie, string message)
        {
            if (ConnectionEvent != null)
            {
                ConnectionEvent(SovConnectionEvents.Disconnected, message);
            }
            Sovereign.ConnectionEvent(cookie, SovConnectionEvents.Disconnected, message);
        }

        /// <summary>
        /// Every chat notification uses one delegate shape: event code, flags, ping, countrycode,
        /// tzdiff, username and message.
        /// </summary>
        public event ChatEvent ChatEvent;

        internal void CUserInChannel(int cookie, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.UserInChannel, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.UserInChannel, flags, ping, countrycode, tzdiff, username, message);
        }
        internal void CUserJoins(int cookie, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.UserJoins, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.UserJoins, flags, ping, countrycode, tzdiff, username, message);
        }
        /// <summary>
        /// A leave carries only the username; flags, ping, countrycode and tzdiff go out as 0, 0,
        /// "" and 0, and the message is empty.
        /// </summary>
        internal void CUserLeaves(int cookie, string username)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.UserLeaves, 0, 0, "", 0, username, "");
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.UserLeaves, 0, 0, "", 0, username, "");
        }
        internal void CWhisperFrom(int cookie, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.WhisperFrom, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.WhisperFrom, flags, ping, countrycode, tzdiff, username, message);
        }
        /// <summary>
        /// Broadcast, WhisperTo, Information and Error carry no user details, so those slots are
        /// zeroed. Information and Error also leave username empty.
        /// </summary>
        internal void CBroadcast(int cookie, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.Broadcast, 0, 0, "", 0, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.Broadcast, 0, 0, "", 0, username, message);
        }
        internal void CInformation(int cookie, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.Information, 0, 0, "", 0, "", message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.Information, 0, 0, "", 0, "", message);
        }
        internal void CError(int cookie, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.Error, 0, 0, "", 0, "", message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.Error, 0, 0, "", 0, "", message);
        }
        internal void CInfoUpdate(int cookie, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.InfoUpdate, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.InfoUpdate, flags, ping, countrycode, tzdiff, username, message);
        }
        internal void CWhisperTo(int cookie, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.WhisperTo, 0, 0, "", 0, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.WhisperTo, 0, 0, "", 0, username, message);
        }
        internal void CTalk(int cookie, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.Talk, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.Talk, flags, ping, countrycode, tzdiff, username, message);
        }
        internal void CEmote(int cookie, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.Emote, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.Emote, flags, ping, countrycode, tzdiff, username, message);
        }
        /// <summary>
        /// The flags are kept and the text travels in message, with username empty and the
        /// remaining slots zeroed.
        /// </summary>
        internal void CJoinedChannel(int cookie, long flags, string message)
        {
            if (ChatEvent != null)
            {
                ChatEvent(SovChatEvents.JoinedChannel, flags, 0, "", 0, "", message);
            }
            Sovereign.eChatEvent(cookie, SovChatEvents.JoinedChannel, flags, 0, "", 0, "", message);
        }

        /// <summary>
        /// IM notifications mirror the chat ones, with a session id added after the event code.
        /// </summary>
        public event IMEvent IMEvent;

        /// <summary>
        /// Raised with the UserInSession code even though the method name says channel.
        /// </summary>
        internal void IUserInChannel(int cookie, int sessionid, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.UserInSession, sessionid, flags, ping, countrycode, tzdiff, username, message);
            }
            // Sovereign.eIMEvent takes the event code before the cookie, the reverse of the chat
            // and logon forwards, so any new IM helper must keep this argument order.
            Sovereign.eIMEvent(SovIMEvents.UserInSession, cookie, sessionid, flags, ping, countrycode, tzdiff, username, message);
        }
        internal void IUserJoins(int cookie, int sessionid, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.UserJoins, sessionid, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eIMEvent(SovIMEvents.UserJoins, cookie, sessionid, flags, ping, countrycode, tzdiff, username, message);
        }
        /// <summary>
        /// As with a chat leave, only the session id and username carry real values.
        /// </summary>
        internal void IUserLeaves(int cookie, int sessionid, string username)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.UserLeaves, sessionid, 0, 0, "", 0, username, "");
            }
            Sovereign.eIMEvent(SovIMEvents.UserLeaves, cookie, sessionid, 0, 0, "", 0, username, "");
        }
        internal void IMessageFrom(int cookie, int sessionid, long flags, long ping, string countrycode, short tzdiff, string username, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.MessageFrom, sessionid, flags, ping, countrycode, tzdiff, username, message);
            }
            Sovereign.eIMEvent(SovIMEvents.MessageFrom, cookie, sessionid, flags, ping, countrycode, tzdiff, username, message);
        }
        internal void IBroadcast(int cookie, int sessionid, string username, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.Broadcast, sessionid, 0, 0, "", 0, username, message);
            }
            Sovereign.eIMEvent(SovIMEvents.Broadcast, cookie, sessionid, 0, 0, "", 0, username, message);
        }
        internal void IInformation(int cookie, int sessionid, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.Information, sessionid, 0, 0, "", 0, "", message);
            }
            Sovereign.eIMEvent(SovIMEvents.Information, cookie, sessionid, 0, 0, "", 0, "", message);
        }
        internal void IError(int cookie, int sessionid, string message)
        {
            if (IMEvent != null)
            {
                IMEvent(SovIMEvents.Error, sessionid, 0, 0, "", 0, "", message);
            }
            Sovereign.eIMEvent(SovIMEvents.Error, cookie, sessionid, 0, 0, "", 0, "", message);
        }

        /// <summary>
        /// Account-info updates. Both listeners receive only the message text.
        /// </summary>
        public event SovEvent SovAccountInfoUpdate;

        internal void evAccountInfoUpdate(int cookie, string message)
        {
            if (SovAccountInfoUpdate != null)
            {
                SovAccountInfoUpdate(message);
            }
            Sovereign.evAccountInfoUpdate(cookie, message);
        }

        /// <summary>
        /// Profile replies arrive one field at a time as a username, a field name and a value.
        /// </summary>
        public event SovProfileEvent SovProfileData;

        internal void evProfileData(int cookie, string username, string field, string value)
        {
            if (SovProfileData != null)
            {
                SovProfileData(username, field, value);
            }
            Sovereign.evProfileData(cookie, username, field, value);
        }

        /// <summary>
        /// The DataStream object itself is passed to both listeners, so both work on the same
        /// instance.
        /// </summary>
        public event SovDataStreamEvent SovDataStream;
        internal void evDataStream(int cookie, DataStream stream)
        {
            if (SovDataStream != null)
            {
                SovDataStream(stream);
            }
            Sovereign.evDataStream(cookie, stream);
        }

        /// <summary>
        /// Friends-list entries carry a username, a raw status byte, a status message and a profile
        /// image string.
        /// </summary>
        public event FriendsListUpdate SovFriendsListUpdate;

        internal void evFriendsListUpdate(int cookie, string username, byte status, string message, string profileimage)
        {
            if (SovFriendsListUpdate != null)
            {
                SovFriendsListUpdate(username, status, message, profileimage);
            }
            Sovereign.evFriendsListUpdate(cookie, username, status, message, profileimage);
        }
        #endregion
    }
}
