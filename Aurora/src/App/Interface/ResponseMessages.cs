/*
 * Holds the bot's fixed reply texts, plus one delegate type and three small enums for the
 * interface code. Each reply text is a constant; numbered markers $0, $1 and so on show where
 * caller-supplied values go, in order, and texts without markers go out unchanged. Several
 * constants have identical text under different names, so editing one leaves its twins as they
 * were.
 */
namespace App.Interface
{
    /// <summary>
    /// Callback shape with no arguments and no return value; any such method matches.
    /// </summary>
    public delegate void ActionHandler();

    /// <summary>
    /// Various string constants which the bot sends out either straight away or via string.Format.
    /// </summary>
    internal static class ResponseMessages
    {
        public const string TriggerInfo = "Trigger => $0";

        public const string VersionBanner = "I'm a Forsaken Ops (Aurora) v0.6.0";

        /// <summary>
        /// Two markers, filled in order: with values A and B the reply reads "It's A on B".
        /// </summary>
        public const string DateMessage = "It's $0 on $1";

        public const string UsersFound = "Users found: $0";

        public const string YourFlagsMessage = "You have flags '$0'";

        public const string UserFlagsMessage = "'$0' has flags '$1'";

        public const string UserNotFound = "'$0' was not found";

        public const string InvalidParameters = "Invalid or missing parameters";

        /// <summary>
        /// Plural wording; UserUpdated below is the singular form, suited to a count of 1.
        /// </summary>
        public const string UsersUpdated = "Updated $0 user entries";

        public const string UserUpdated = "Updated $0 user entry";

        /// <summary>
        /// Same text as UserNotFound, as are the Third to Sixth variants further down.
        /// </summary>
        public const string UserNotFoundAlt = "'$0' was not found";

        public const string NotChannelOperator = "I'm not a channel operator";

        public const string NotOnWar3 = "I'm not on WAR3 or W3XP";

        public const string ClanInviteSent = "Clan invitation sent to '$0'";

        /// <summary>
        /// Same text as UsersFound.
        /// </summary>
        public const string UsersFoundList = "Users found: $0";

        public const string UserNotFoundThird = "'$0' was not found";

        public const string TriggerSet = "Trigger set to '$0'";

        /// <summary>
        /// Successes go in $0 and failures in $1: with 3 and 1 it reads "IPBan successful for 3
        /// user(s), failed for 1 user(s)".
        /// </summary>
        public const string IpBanResultMixed = "IPBan successful for $0 user(s), failed for $1 user(s)";

        /// <summary>
        /// One-sided forms of the mixed result, each with a single count.
        /// </summary>
        public const string IpBanSucceeded = "IPBan successful for $0 user(s)";

        public const string IpBanFailed = "IPBan failed for $0 user(s)";

        public const string UserNotFoundFourth = "'$0' was not found";

        public const string BanResultMixed = "Ban successful for $0 user(s), failed for $1 user(s)";

        public const string BanFailed = "Ban failed for $0 user(s)";

        public const string UserNotFoundFifth = "'$0' was not found";

        public const string KickResultMixed = "Kick successful for $0 user(s), failed for $1 user(s)";

        public const string KickFailed = "Kick failed for $0 user(s)";

        public const string UserNotFoundSixth = "'$0' was not found";

        public const string UnIpBanProcessed = "UnIPBan processed for $0 user(s)";

        public const string FloodbanToggled = "Floodban has been $0";

        public const string FloodbanStatus = "Floodban is currently $0";

        public const string RankSet = "Set the rank of '$0' to '$1'";

        public const string InvalidRank = "Invalid rank";

        public const string SelfFlagModification = "You can't modify your own flags";

        public const string SlashNotAllowed = "You can't use the slash character with that command";

        public const string UsersBannedCount = "Users banned => $0";

        public const string LastWhisper = "Last whisper from '$0' => '$1'";

        public const string NoWhispersSinceLogon = "No whispers received since logon";

        public const string ReplySent = "Reply sent to '$0'";

        /// <summary>
        /// Same text as NoWhispersSinceLogon.
        /// </summary>
        public const string NoWhispersSinceLogonAlt = "No whispers received since logon";

        /// <summary>
        /// Three markers, in the order chat count, emote count, total events.
        /// </summary>
        public const string FilterStatistics = "Filter Statistics => Chat: $0, Emote: $1, Total Events: $2";

        public const string ConnectionUptime = "Connection Uptime => $0";

        public const string NoClanInvitations = "No clan invitations have been received";

        public const string ClanInviteExpired = "Clan invitation has expired";

        public const string ClanInviteAccepted = "Accepted clan invitation => '$0'";

        /// <summary>
        /// Five markers: $0 leads the line, and the Joined field is built from $3 and $4 with a
        /// space between them.
        /// </summary>
        public const string ClanInfo = "$0 => Clan: '$1', Rank: '$2', Joined: '$3 $4'";

        public const string UserDoesNotExist = "'$0' does not exist";

        public const string NotInClan = "'$0' is not in a clan";

        public const string ShamansCount = "Shamans => $0";

        public const string NoShamans = "There are no shamans";

        public const string NoUsersBanned = "No users have been banned";

        public const string ChannelMasterName = "Channel master => $0";

        public const string NoChannelMaster = "There is currently no channel master";

        public const string ChannelMasterReset = "Channel Master has been reset";

        public const string SovereignMasterStatus = "Sovereign Master functionality => $0";

        public const string PingBanDisabled = "Ping ban is disabled";

        /// <summary>
        /// The value goes inside quotes, unlike IdleBanEnabled, whose $0 is followed by the word
        /// minutes.
        /// </summary>
        public const string PingBanEnabled = "Ping ban is enabled and set to '$0'";

        public const string PlugBanStatus = "Plug ban is $0";

        public const string LockdownStatus = "Lockdown is $0";

        public const string AutoUnbanStatus = "Auto unban is $0";

        public const string IdleBanEnabled = "Idle ban is enabled and set to '$0' minutes";

        public const string IdleBanDisabled = "Idle ban is disabled";

        public const string ClientsBanned = "Clients banned: '$0'";

        public const string ClientBansDisabled = "All client bans are disabled";

        public const string ClanPrivateStatus = "Clan private $0";

        public const string FastJoinTalkBanStatus = "Fast join/talk ban is $0";

        public const string AllowingLbWithUser = "Allowing LB with '$0'";

        /// <summary>
        /// Pattern form of AllowingLbWithUser; $0 is the text that user names are matched against.
        /// </summary>
        public const string AllowingLbWithMatchingUsers = "Allowing LB with users matching '$0'";

        public const string DisabledLbWithUser = "Disabled LB with user";

        public const string LbAlreadyAllowed = "LB already allowed for user";

        public const string NoUsersFound = "No users found";

        public const string NewLbUsers = "New LB users => $0";

        public const string AllowedLbUsers = "Allowed LB users => $0";

        public const string NotifyNewLbUsers = "Notify on new LB users => $0";

        public const string AutoAllowLbUsers = "Auto-allow LB with users => $0";
    }

    /// <summary>
    /// The values are set explicitly and skip 7 and 8, so casting 7 or 8 to StageKind gives an
    /// unnamed value rather than a member.
    /// </summary>
    internal enum StageKind
    {
        StageOne = 1,

        StageTwo = 2,

        StageThree = 3,

        StageFour = 4,

        StageFive = 5,

        StageSix = 6,

        StageNine = 9,

        StageTen = 10,

        StageEleven = 11,
    }

    /// <summary>
    /// Values run from 0 to 4, and default(RankTier) is TierZero.
    /// </summary>
    public enum RankTier : int
    {
        TierZero = 0,

        TierOne = 1,

        TierTwo = 2,

        TierThree = 3,

        TierFour = 4,
    }

    /// <summary>
    /// default(ModeKind) is ModeZero, since its value is 0.
    /// </summary>
    public enum ModeKind : int
    {
        ModeZero = 0,

        ModeOne = 1,

        ModeTwo = 2,
    }
}
