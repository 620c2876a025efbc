/*
 * Exposes one user-scoped string setting through a single shared instance that reads and writes it
 * through the ApplicationSettingsBase indexer under the key "Setting".
 */
namespace TileCreatorProxy.Properties
{
    /// <summary>
    /// The user's settings; Setting holds the links as JSON.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that access to its settings is synchronized
        /// across threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Setting
        {
            // The string cast expects the stored value to be a string, and the indexer key must
            // match the property name for the settings provider.
            get { return ((string)(this["Setting"])); }
            set { this["Setting"] = value; }
        }
    }
}
