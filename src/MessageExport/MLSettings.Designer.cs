namespace MessageExport {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    internal sealed class MLSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static MLSettings defaultInstance = ((MLSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MLSettings())));
        
        public static MLSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastValidKey {
            get {
                return ((string)(this["LastValidKey"]));
            }
            set {
                this["LastValidKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection Favorites {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Favorites"]));
            }
            set {
                this["Favorites"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OldPcIdRepairTried {
            get {
                return ((bool)(this["OldPcIdRepairTried"]));
            }
            set {
                this["OldPcIdRepairTried"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OldPcIdRepairSuccess {
            get {
                return ((bool)(this["OldPcIdRepairSuccess"]));
            }
            set {
                this["OldPcIdRepairSuccess"] = value;
            }
        }
    }
}
