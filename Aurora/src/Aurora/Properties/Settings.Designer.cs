namespace Aurora.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WindowTransparency
        {
            get
            {
                return ((bool)(this[global::App.Interface.EmbeddedResources.aiv(31596)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31596)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OptimizeDatabase
        {
            get
            {
                return ((bool)(this[global::App.Interface.EmbeddedResources.aiv(31633)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31633)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SovereignValue
        {
            get
            {
                return ((string)(this[global::App.Interface.EmbeddedResources.aiv(31666)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31666)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SOVAutoConnect
        {
            get
            {
                return ((bool)(this[global::App.Interface.EmbeddedResources.aiv(31695)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31695)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SOVUsername
        {
            get
            {
                return ((string)(this[global::App.Interface.EmbeddedResources.aiv(31724)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31724)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SOVPassword
        {
            get
            {
                return ((string)(this[global::App.Interface.EmbeddedResources.aiv(31747)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31747)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SOVEmailAddress
        {
            get
            {
                return ((string)(this[global::App.Interface.EmbeddedResources.aiv(31770)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31770)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Public Chat")]
        public string SOVHomeChannel
        {
            get
            {
                return ((string)(this[global::App.Interface.EmbeddedResources.aiv(31801)]));
            }
            set
            {
                this[global::App.Interface.EmbeddedResources.aiv(31801)] = value;
            }
        }
    }
}
