/*
 * Typed access to the user-scoped settings: each property reads and writes its value through the
 * base class indexer under the property's own name. The values are written to the user's settings
 * store when Save is called, which MainWindow does on closing.
 */
namespace ProTRANS.Properties
{
    //ユーザー設定
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance wrapped by Synchronized, so all code using Default sees the same
        /// values and access to them is synchronized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        //フォルダ指定追加で最近使用したフォルダ
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection FsawDirHistory
        {
            get { return ((global::System.Collections.Specialized.StringCollection)(this["FsawDirHistory"])); }
            set { this["FsawDirHistory"] = value; }
        }

        //フォルダ指定追加の種類フィルタ（DWG, DXF, JWC, JWW, SFC, P21, PDF, 画像の順に'0'/'1'）
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("11111111")]
        public string FsawExtentions
        {
            get { return ((string)(this["FsawExtentions"])); }
            set { this["FsawExtentions"] = value; }
        }

        //メインウィンドウの表示位置
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::SaveWindowPlacementState.WINDOWPLACEMENT WindowPlacement
        {
            // No default value is declared here; MainWindow treats a placement whose length is 0
            // as not yet saved.
            get { return ((global::SaveWindowPlacementState.WINDOWPLACEMENT)(this["WindowPlacement"])); }
            set { this["WindowPlacement"] = value; }
        }
    }
}
