namespace garmeRix.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SMSGO_ID {
            get {
                return ((string)(this["SMSGO_ID"]));
            }
            set {
                this["SMSGO_ID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string StoreName {
            get {
                return ((string)(this["StoreName"]));
            }
            set {
                this["StoreName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string StoreAddress {
            get {
                return ((string)(this["StoreAddress"]));
            }
            set {
                this["StoreAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultCampaign {
            get {
                return ((string)(this["DefaultCampaign"]));
            }
            set {
                this["DefaultCampaign"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2009-11-01")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime StoreStartDate {
            get {
                return ((global::System.DateTime)(this["StoreStartDate"]));
            }
            set {
                this["StoreStartDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2009-11-17")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime StoreEnddate {
            get {
                return ((global::System.DateTime)(this["StoreEnddate"]));
            }
            set {
                this["StoreEnddate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("11/17/2009 09:00:00")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime StoreStartTime {
            get {
                return ((global::System.DateTime)(this["StoreStartTime"]));
            }
            set {
                this["StoreStartTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("11/17/2009 21:00:00")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime StoreEndTime {
            get {
                return ((global::System.DateTime)(this["StoreEndTime"]));
            }
            set {
                this["StoreEndTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("once")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string StoreMethd {
            get {
                return ((string)(this["StoreMethd"]));
            }
            set {
                this["StoreMethd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int StoreRepeatDay {
            get {
                return ((int)(this["StoreRepeatDay"]));
            }
            set {
                this["StoreRepeatDay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-99")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DefaultCampaignID {
            get {
                return ((int)(this["DefaultCampaignID"]));
            }
            set {
                this["DefaultCampaignID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultMediaPath {
            get {
                return ((string)(this["DefaultMediaPath"]));
            }
            set {
                this["DefaultMediaPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int StoreRepeatMin {
            get {
                return ((int)(this["StoreRepeatMin"]));
            }
            set {
                this["StoreRepeatMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime DBCompactDate {
            get {
                return ((global::System.DateTime)(this["DBCompactDate"]));
            }
            set {
                this["DBCompactDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int AutoSend {
            get {
                return ((int)(this["AutoSend"]));
            }
            set {
                this["AutoSend"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int FormMinimum {
            get {
                return ((int)(this["FormMinimum"]));
            }
            set {
                this["FormMinimum"] = value;
            }
        }
    }
}
