using System;

namespace Aurora
{
    /// <summary>
    /// Class representing bot settings.
    /// </summary>
    /// <remarks>Due to this class using properties, serialization won't work properly if the property names change in the future.</remarks>
    [Serializable()]
    class clsSettings
    {
        #region "Fields"

        /// <summary>
        /// Excluded from serialization, so a loaded instance has this null until the host assigns
        /// it again; the ChatLogging setter dereferences it and throws while it is unset.
        /// </summary>
        [NonSerialized()]
        public App.Interface.Session app;

        /// <summary>
        /// Settings profile identifier
        /// </summary>
        private string Profile;

        /// <summary>
        /// Derived once in the constructor from Profile. Because it is serialized along with the
        /// rest, a loaded instance keeps whatever path it was saved with.
        /// </summary>
        private string Filename;

        private bool sEvent_UserInChannel;
        private bool sEvent_UserJoins;
        private bool sEvent_UserLeaves;

        private string sSOV_HomeChannel = "";
        private bool sAutoConnect;

        private string sBNET_HomeChannel = "";

        private bool sTimestampMilliseconds;

        //Ban Protection
        private bool sFeatures_0_6_0;
        /// <summary>
        /// Fields given an initializer here start enabled; the flags without one start false.
        /// Either way the saved file overrides these defaults when it is loaded.
        /// </summary>
        private bool sChatFiltering = true;
        private bool sFilterBans = true;
        private bool sAdvancedFilterFeatures = true;
        private bool sChatLogging = true;
        private bool sFloodban;
        private bool sPingBan;
        private string sPingBan_Value = App.Interface.EmbeddedResources.aiv(17668);
        private bool sPlugBan;
        private bool sLockdown;
        private bool sAutoUnban;
        private bool sIdleBan;
        /// <summary>
        /// Default of 10; the setter accepts any int, including zero or negative, without checking
        /// it.
        /// </summary>
        private int sIdleBan_Time = 10;
        private bool sFastJoinTalkBan;
        private bool sClientBan_STAR;
        private bool sClientBan_SEXP;
        private bool sClientBan_W2BN;
        private bool sClientBan_D2DV;
        private bool sClientBan_D2XP;
        private bool sClientBan_WAR3;
        private bool sClientBan_W3XP;

        //Universal commands
        private string sTrigger = App.Interface.EmbeddedResources.aiv(19287);
        /// <summary>
        /// Public, unlike the other backing fields, so code can assign it directly; a direct
        /// assignment skips the save that the UniversalTrigger setter performs.
        /// </summary>
        public string sUniversalTrigger = App.Interface.EmbeddedResources.aiv(18571);

        private string sEmailAddress = "";

        private bool sSOV_NotifyNewLBUsers = true;

        private bool sSOV_AutoAuthenticate = true;

        private bool sProfileTab = true;

        private bool sProfileOverview = true;

        private string sProfileTabCaption = App.Interface.EmbeddedResources.aiv(31447);

        private string sProfileOverviewCaption = App.Interface.EmbeddedResources.aiv(32464);

        private bool sShowSelfTalkCommands = true;

        private bool sWebBot_Enable;
        private string sWebBot_Password = "";

        //Connection information
        private string sBNET_Client = "";
        private string sBNET_Username = "";
        private string sBNET_Password = "";
        /// <summary>
        /// Both key fields start from the same resource entry, so the expansion key has the same
        /// initial value as the main key until one of them is set.
        /// </summary>
        private string sBNET_CDKey = App.Interface.EmbeddedResources.aiv(18647);
        private string sBNET_ExpCDKey = App.Interface.EmbeddedResources.aiv(18647);
        private string sHashingMode = App.Interface.EmbeddedResources.aiv(18656);
        private string sBNET_Server = App.Interface.EmbeddedResources.aiv(10168);
        /// <summary>
        /// Default Battle.net port. The setter accepts any int without a range check, so an
        /// out-of-range port is saved as is.
        /// </summary>
        private int sBNET_Port = 6112;

        private string sBNLS_Server = App.Interface.EmbeddedResources.aiv(9890);
        /// <summary>
        /// Default BNLS port, unchecked in the same way as BNET_Port.
        /// </summary>
        private int sBNLS_Port = 9367;

        /// <summary>
        /// Empty by default; its meaning when empty is left to the code that binds sockets.
        /// </summary>
        private string sBindIP = "";

        #endregion

        #region "Constructors"

        /// <summary>
        /// Stores the profile and derives the file name; nothing is loaded or saved here, so the
        /// file is first written on the first property set.
        /// </summary>
        public clsSettings(string Profile)
        {
            this.Profile = Profile;
            // The settings file path is the profile name wrapped in a fixed prefix and suffix, so
            // each profile writes its own file and two instances built with the same profile
            // share, and overwrite, one file.
            this.Filename = App.Interface.EmbeddedResources.aiv(18589) + this.Profile + App.Interface.EmbeddedResources.aiv(32437);
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Saves the settings to file.
        /// </summary>
        public void SaveSettings()
        {
            // Every property setter calls this, so each single change rewrites the whole file.
            // Setting several values in a row performs that many writes, and a failing write
            // surfaces as an exception from the setter that triggered it.
            App.Interface.ConfigWriter.Write(this, Filename);
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Gets / Sets the Sovereign Home Channel setting.
        /// </summary>
        public string SOV_HomeChannel
        {
            get { return sSOV_HomeChannel; }
            // Each setter has the same shape: store the value first, then save. It performs no
            // validation and no equality check, so even assigning the current value rewrites the
            // file.
            set { sSOV_HomeChannel = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the Battle.net Home Channel setting.
        /// </summary>
        public string BNET_HomeChannel
        {
            get { return sBNET_HomeChannel; }
            set { sBNET_HomeChannel = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets whether or not Sovereign filtering is enabled.
        /// </summary>
        public bool ChatFiltering
        {
            get { return sChatFiltering; }
            set { sChatFiltering = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets whether or not ban related filtering is enabled.
        /// </summary>
        public bool FilterBans
        {
            get { return sFilterBans; }
            set { sFilterBans = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets whether or not the more advanced filtering features are enabled.
        /// </summary>
        public bool AdvancedFilterFeatures
        {
            get { return sAdvancedFilterFeatures; }
            set { sAdvancedFilterFeatures = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets whether or logging to file is enabled.
        /// </summary>
        public bool ChatLogging
        {
            get { return sChatLogging; }
            set
            {
                // The value is stored and saved before the logger is told, so the file already
                // records the new choice even if the logger call that follows throws.
                sChatLogging = value; SaveSettings();
                // true goes to one logger call and false to the other; the logger is reached
                // through app on every set, including when the value is unchanged.
                if (value)
                {
                    app.Logger.StartLogging();
                }
                else
                {
                    app.Logger.StopLogging();
                }
            }
        }

        /// <summary>
        /// Gets / Sets where the Sovereign channel event messages are displayed: "UserInChannel" (Username: message); "UserJoins" (Username has joined the channel); "UserLeaves" (username has left the channel); Each event type is exposed individually.
        /// </summary>
        public bool Event_UserInChannel
        {
            get { return sEvent_UserInChannel; }
            set { sEvent_UserInChannel = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets where the Sovereign channel event messages are displayed: "UserInChannel" (Username: message); "UserJoins" (Username has joined the channel); "UserLeaves" (username has left the channel); Each event type is exposed individually.
        /// </summary>
        public bool Event_UserJoins
        {
            get { return sEvent_UserJoins; }
            set { sEvent_UserJoins = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets where the Sovereign channel event messages are displayed: "UserInChannel" (Username: message); "UserJoins" (Username has joined the channel); "UserLeaves" (username has left the channel); Each event type is exposed individually.
        /// </summary>
        public bool Event_UserLeaves
        {
            get { return sEvent_UserLeaves; }
            set { sEvent_UserLeaves = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the trigger for bot commands in channel.
        /// </summary>
        public string Trigger
        {
            get { return sTrigger; }
            set { sTrigger = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the universal trigger for bot commands.
        /// </summary>
        /// <remarks>This setting applies to the web bot and Sovereign</remarks>
        public string UniversalTrigger
        {
            get { return sUniversalTrigger; }
            set { sUniversalTrigger = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the default Sovereign Email Address.
        /// </summary>
        public string EmailAddress
        {
            get { return sEmailAddress; }
            set { sEmailAddress = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not clsProfile attempts to log on automatically when the program is opened.
        /// </summary>
        public bool AutoConnect
        {
            get { return sAutoConnect; }
            set { sAutoConnect = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or Sovereign will output an overview with new users that have just been added to the database.
        /// </summary>
        public bool SOV_NotifyNewLBUsers
        {
            get { return sSOV_NotifyNewLBUsers; }
            set { sSOV_NotifyNewLBUsers = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not Sovereign will try to authenticate a league account.
        /// </summary>
        public bool SOV_AutoAuthenticate
        {
            get { return sSOV_AutoAuthenticate; }
            set { sSOV_AutoAuthenticate = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not Sovereign will add custom profile tabs to banned users.
        /// </summary>
        public bool ProfileTab
        {
            get { return sProfileTab; }
            set { sProfileTab = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not Sovereign will add custom profile overviews to banned users.
        /// </summary>
        public bool ProfileOverview
        {
            get { return sProfileOverview; }
            set { sProfileOverview = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the caption for the custom profile tab.
        /// </summary>
        public string ProfileTabCaption
        {
            get { return sProfileTabCaption; }
            set { sProfileTabCaption = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the caption for the custom overview heading.
        /// </summary>
        public string ProfileOverviewCaption
        {
            get { return sProfileOverviewCaption; }
            set { sProfileOverviewCaption = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not timestamps will be displayed with milliseconds.
        /// </summary>
        public bool TimestampMilliseconds
        {
            get { return sTimestampMilliseconds; }
            set { sTimestampMilliseconds = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot's own talk commands will execute as well.
        /// </summary>
        public bool ShowSelfTalkCommands
        {
            get { return sShowSelfTalkCommands; }
            set { sShowSelfTalkCommands = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets whether or not 0.6.0 features are enabled.
        /// </summary>
        public bool Features_0_6_0
        {
            get { return sFeatures_0_6_0; }
            set { sFeatures_0_6_0 = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will ban users if the channel is being flooded.
        /// </summary>
        public bool Floodban
        {
            get { return sFloodban; }
            set { sFloodban = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will kick users that try to use "/ping" command.
        /// </summary>
        public bool PingBan
        {
            get { return sPingBan; }
            set { sPingBan = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the replacement text when setting "PingBan" is activated.
        /// </summary>
        public string PingBan_Value
        {
            get { return sPingBan_Value; }
            set { sPingBan_Value = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will kick users that try to use "/Plug" command.
        /// </summary>
        public bool PlugBan
        {
            get { return sPlugBan; }
            set { sPlugBan = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will swiftly kick users entering the channel until "Lockdown" setting is deactivated.
        /// </summary>
        public bool Lockdown
        {
            get { return sLockdown; }
            set { sLockdown = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will automatically unban previously banned users once they reconnect to the channel.
        /// </summary>
        public bool AutoUnban
        {
            get { return sAutoUnban; }
            set { sAutoUnban = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will kick users that are idle for the amount of time specified in "IdleBan_Time".
        /// </summary>
        public bool IdleBan
        {
            get { return sIdleBan; }
            set { sIdleBan = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the length of time prior to a user being kicked under the "IdleBan" setting.
        /// </summary>
        public int IdleBan_Time
        {
            get { return sIdleBan_Time; }
            // Saved with no bounds check; callers must keep this at a usable idle length.
            set { sIdleBan_Time = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether or not the bot will kick users too quickly talking in the channel after joining
        /// </summary>
        public bool FastJoinTalkBan
        {
            get { return sFastJoinTalkBan; }
            set { sFastJoinTalkBan = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the text-based Starcraft client.
        /// </summary>
        public bool ClientBan_STAR
        {
            get { return sClientBan_STAR; }
            set { sClientBan_STAR = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the expansion set Starcraft client.
        /// </summary>
        public bool ClientBan_SEXP
        {
            get { return sClientBan_SEXP; }
            set { sClientBan_SEXP = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the Warcraft II: Battle.net Edition client.
        /// </summary>
        public bool ClientBan_W2BN
        {
            get { return sClientBan_W2BN; }
            set { sClientBan_W2BN = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the Diablo client.
        /// </summary>
        public bool ClientBan_D2DV
        {
            get { return sClientBan_D2DV; }
            set { sClientBan_D2DV = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the Diablo II client.
        /// </summary>
        public bool ClientBan_D2XP
        {
            get { return sClientBan_D2XP; }
            set { sClientBan_D2XP = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the Warcraft III: Reign of Chaos client.
        /// </summary>
        public bool ClientBan_WAR3
        {
            get { return sClientBan_WAR3; }
            set { sClientBan_WAR3 = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether to ban the Warcraft III: The Frozen Throne client.
        /// </summary>
        public bool ClientBan_W3XP
        {
            get { return sClientBan_W3XP; }
            set { sClientBan_W3XP = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets whether the webbot is enabled.
        /// </summary>
        /// <remarks>When "WebBot_Password" is set, the webbot will be automatically passworded.</remarks>
        public bool WebBot_Enable
        {
            get { return sWebBot_Enable; }
            set { sWebBot_Enable = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the password to the web bot.
        /// </summary>
        public string WebBot_Password
        {
            get { return sWebBot_Password; }
            set { sWebBot_Password = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the client to use in Battle.net.
        /// </summary>
        public string BNET_Client
        {
            get { return sBNET_Client; }
            set { sBNET_Client = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the username clsProfile uses to log onto the Battle.net.
        /// </summary>
        public string BNET_Username
        {
            get { return sBNET_Username; }
            set { sBNET_Username = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the password clsProfile uses to log onto the Battle.net.
        /// </summary>
        public string BNET_Password
        {
            get { return sBNET_Password; }
            set { sBNET_Password = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the Battle.net CDKey.
        /// </summary>
        public string BNET_CDKey
        {
            get { return sBNET_CDKey; }
            set { sBNET_CDKey = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the Battle.net Expansion CDKey.
        /// </summary>
        public string BNET_ExpCDKey
        {
            get { return sBNET_ExpCDKey; }
            set { sBNET_ExpCDKey = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the hashing mode to be used: Version byte, custom product code or automatic detection.
        /// </summary>
        public string HashingMode
        {
            get { return sHashingMode; }
            set { sHashingMode = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the Battle.net server to connect to. Used in SSL connection setup.
        /// </summary>
        public string BNET_Server
        {
            get { return sBNET_Server; }
            set { sBNET_Server = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the Battle.net server port number.
        /// </summary>
        public int BNET_Port
        {
            get { return sBNET_Port; }
            set { sBNET_Port = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the BNLS server to connect to.
        /// </summary>
        public string BNLS_Server
        {
            get { return sBNLS_Server; }
            set { sBNLS_Server = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the BNLS server port number.
        /// </summary>
        public int BNLS_Port
        {
            get { return sBNLS_Port; }
            set { sBNLS_Port = value; SaveSettings(); }
        }

        /// <summary>
        /// Gets / Sets the IP on which Aurora should bind network sockets
        /// </summary>
        public string BindIP
        {
            get { return sBindIP; }
            set { sBindIP = value; SaveSettings(); }
        }

        #endregion
    }
}
