using System;

namespace SovereignDLL
{
	/// <summary>
	/// Contains a value from a profile
	/// </summary>
	/// <param name="Username">Username.  Not zero.</param>
	/// <param name="Field">Field that was received</param>
	/// <param name="Value">Value of the field</param>
	public delegate void SovProfileEvent (string Username, string Field, string Value);

	/// <summary>
	/// Used to handle SovereignProfileEvents
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object</param>
	/// <param name="Username">Username.  Not zero.</param>
	/// <param name="Field">Field that was received</param>
	/// <param name="Value">Value of the field</param>
	public delegate void SovProfileEventHandler (int cookie, string Username, string Field, string Value);

	/// <summary>
	/// A general event with a message
	/// </summary>
	/// <param name="Message">Message describing the event</param>
	public delegate void SovEvent (string Message);

	/// <summary>
	/// Handles a general event with a message
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object.</param>
	/// <param name="Message">Message describing the event</param>
	public delegate void SovEventHandler (int cookie, string Message);

	/// <summary>
	/// A Chat Event
	/// </summary>
	/// <param name="EventID">Chat Event ID</param>
	/// <param name="Flags">Flags for the event</param>
	/// <param name="Ping">Ping</param>
	/// <param name="CountryCode">Country code</param>
	/// <param name="TimeZone">Time zone</param>
	/// <param name="Username">Username.  Not zero.</param>
	/// <param name="Message">Message for the chat event.</param>
	public delegate void ChatEvent (SovChatEvents EventID, long Flags, long Ping, string CountryCode, short TimeZone, string Username, string Message);

	/// <summary>
	/// Handles a ChatEvent
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object.</param>
	/// <param name="EventID">Chat Event ID</param>
	/// <param name="Flags">Flags for the event</param>
	/// <param name="Ping">Ping</param>
	/// <param name="CountryCode">Country code</param>
	/// <param name="TimeZone">Time zone</param>
	/// <param name="Username">Username.  Not zero.</param>
	/// <param name="Message">Message</param>
	public delegate void ChatEventHandler (int cookie, SovChatEvents EventID, long Flags, long Ping, string CountryCode, short TimeZone, string Username, string Message);

	/// <summary>
	/// View chat events
	/// </summary>
	public enum SovChatEvents
	{
		/// <summary>
		/// Gives User information.
		/// </summary>
		InfoUpdate,
		/// <summary>
		/// Display a user as being in the channel.
		/// </summary>
		UserInChannel,
		/// <summary>
		/// A user has joined a channel.
		/// </summary>
		UserJoins,
		/// <summary>
		/// A user has left a channel.
		/// </summary>
		UserLeaves,
		/// <summary>
		/// A user has whispered to you.
		/// </summary>
		WhisperFrom,
		/// <summary>
		/// A user has received your whisper
		/// </summary>
		WhisperTo,
		/// <summary>
		/// Someone talked
		/// </summary>
		Talk,
		/// <summary>
		/// Someone emotes
		/// </summary>
		Emote,
		/// <summary>
		/// You have joined a channel.
		/// </summary>
		JoinedChannel,
		/// <summary>
		/// A broadcast message from an administrator.
		/// </summary>
		Broadcast,
		/// <summary>
		/// Chat-related only, user did something.
		/// </summary>
		Information,
		/// <summary>
		/// Error talking
		/// </summary>
		Error
	}

	/// <summary>
	/// Current connection status.
	/// </summary>
	public enum SovConnectionEvents
	{
		/// <summary>
		/// Currently connecting to the server.
		/// </summary>
		Connecting,
		/// <summary>
		/// Successfully connected to the server.
		/// </summary>
		Connected,
		/// <summary>
		/// Lost connection, or failed to make one.
		/// </summary>
		Disconnected,
		/// <summary>
		/// Sending client information.
		/// </summary>
		SendingClientInfo
	}

	/// <summary>
	/// Contains a connection event
	/// </summary>
	/// <param name="EventID">Event ID</param>
	/// <param name="Message">Message to describe the event</param>
	public delegate void SovConnEvent (SovConnectionEvents EventID, string Message);

	/// <summary>
	/// Handles a connection event
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object.</param>
	/// <param name="EventID">Event ID</param>
	/// <param name="Message">Message to describe the event</param>
	public delegate void SovConnEventHandler (int cookie, SovConnectionEvents EventID, string Message);
	
	/// <summary>
	/// Flags sent in chat events.
	/// </summary>
	public enum SovUserFlags
	{
		/// <summary>
		/// These are bit flags, so a user can carry several at once. Test each one with a bitwise
		/// AND, not by equality. A value of zero means no flags are set.
		/// </summary>
		Normal = 0x00000000,
		Silent = 0x00000001,
		Operator = 0x00000002,
		Squelched = 0x00000004,
		Admin = 0x00000020,
		Sysop = 0x00000040,
		Invisible = 0x00000080
	}

	/// <summary>
	/// Flags sent in chat channel information
	/// </summary>
	public enum SovChannelFlags
	{
		/// <summary>
		/// Also bit flags that can be combined. Normal, being zero, is the absence of all the
		/// others.
		/// </summary>
		Normal = 0x00000000,
		Public = 0x00000001,
		Silent = 0x00000002,
		Admin = 0x00000004,
		System = 0x00000008
	}

	/// <summary>
	/// Current status of the logon attempt.
	/// </summary>
	public enum SovLogonEvents
	{
		/// <summary>
		/// The order of these members fixes their numeric values. Error codes run from 0 to 9 and
		/// informational states from 10 to 13. Inserting or reordering members changes every value
		/// after the change.
		/// </summary>
		Error_InvalidPassword,
		Error_InvalidEmailAddress,
		Error_InvalidLogonType,
		Error_PasswordRequirements,
		Error_UsernameExists,
		Error_UsernameReserved,
		Error_UsernameBanned,
		Error_UsernameLocked,
		Error_HashingRequired,
		Error_ClientCheckFailed,
		/// <summary>
		/// Informational states start here. Every member before this one is an error.
		/// </summary>
		Info_CreatingAccount,
		Info_AccountCreated,
		Info_LoggingOn,
		Info_LoggedOnAs
	}

	/// <summary>
	/// Event returned for logon event
	/// </summary>
	/// <param name="EventID">Event ID</param>
	/// <param name="Message">Message describing specifics</param>
	public delegate void SovLogonEvent (SovLogonEvents EventID, string Message);

	/// <summary>
	/// Handles a logon event
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object.</param>
	/// <param name="EventID">Event ID</param>
	/// <param name="Message">Message describing specifics</param>
	public delegate void SovLogonEventHandler (int cookie, SovLogonEvents EventID, string Message);

	/// <summary>
	/// Friends list data
	/// </summary>
	/// <param name="Username">Username that had something change</param>
	/// <param name="Status">Status</param>
	/// <param name="Message">Message</param>
	/// <param name="ProfileImage">Profile image</param>
	public delegate void FriendsListUpdate (string Username, byte Status, string Message, string ProfileImage);

	/// <summary>
	/// Data stream event data
	/// </summary>
	/// <param name="Stream">Data</param>
	public delegate void SovDataStreamEvent (DataStream Stream);

	/// <summary>
	/// Handles an event with data streams
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object.</param>
	/// <param name="Stream">Data</param>
	public delegate void SovDataStreamEventHandler (int cookie, DataStream Stream);

	/// <summary>
	/// Friends list event
	/// </summary>
	/// <param name="cookie">An integer here representing a SovereignSession object.</param>
	/// <param name="Username">Username</param>
	/// <param name="Status">Status</param>
	/// <param name="Message">Message</param>
	/// <param name="ProfileImage">Profile image</param>
	public delegate void FriendsListHandler (int cookie, string Username, byte Status, string Message, string ProfileImage);

	/// <summary>
	/// IM event handler
	/// </summary>
	/// <param name="cookie">Sovereign session cookie</param>
	/// <param name="EventID">Event ID</param>
	/// <param name="SessionID">Session ID</param>
	/// <param name="Flags">Flags</param>
	/// <param name="Ping">Ping</param>
	/// <param name="CountryCode">Country code</param>
	/// <param name="TimeZone">Time zone</param>
	/// <param name="Username">Username</param>
	/// <param name="Message">Message</param>
	public delegate void IMEventHandler (
	    int cookie,
	    SovIMEvents EventID,
	    int SessionID,
	    long Flags,
	    long Ping,
	    string CountryCode,
	    short TimeZone,
	    string Username,
	    string Message);

	/// <summary>
	/// IM event
	/// </summary>
	/// <param name="EventID">Event ID</param>
	/// <param name="SessionID">Session ID</param>
	/// <param name="Flags">Flags</param>
	/// <param name="Ping">Ping</param>
	/// <param name="CountryCode">Country code</param>
	/// <param name="TimeZone">Time zone</param>
	/// <param name="Username">Username</param>
	/// <param name="Message">Message</param>
	public delegate void IMEvent (
	    SovIMEvents EventID,
	    int SessionID,
	    long Flags,
	    long Ping,
	    string CountryCode,
	    short TimeZone,
	    string Username,
	    string Message);

	/// <summary>
	/// Connection type
	/// </summary>
	public enum SovConnectionType
	{
		/// <summary>
		/// Chat
		/// </summary>
		Chat,
		/// <summary>
		/// IM
		/// </summary>
		IM
	}
	
	/// <summary>
	/// Invidiual status
	/// </summary>
	public enum SovIMEvents
	{
		/// <summary>
		/// Values run from 0 to 6 in declaration order. Code that stores or compares these
		/// numerically depends on this order.
		/// </summary>
		UserInSession,
		UserJoins,
		UserLeaves,
		MessageFrom,
		Broadcast,
		Information,
		Error,
	}

	/// <summary>
	/// Online status
	/// </summary>
	public enum IMStatus
	{
		/// <summary>
		/// Online
		/// </summary>
		Online,
		/// <summary>
		/// Away
		/// </summary>
		Away,
		/// <summary>
		/// Do not disturb
		/// </summary>
		DoNotDisturb,
		/// <summary>
		/// Invisible
		/// </summary>
		Invisible
	}
}
