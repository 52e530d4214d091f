/*
 * Exposes one application setting, the update service's address, through a single shared instance
 * that the SOAP client reads when it is constructed.
 */
using System.Configuration;

namespace norlerix.Properties {
    /// <summary>
    /// Application settings, read from norlerix.exe.config (app.config).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase {
        /// <summary>
        /// Synchronized wraps the instance so that access to its values is locked, and every reader
        /// shares this one object.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get { return defaultInstance; }
        }
        /// <summary>
        /// The update service's address.
        /// </summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://www.rexwebservices.com/rexdirect.asmx")]
        public string norlerix_com_rexwebservices_www_rexdirect {
            // Returns the value from the config file, or the DefaultSettingValue when the file
            // sets none.
            get { return (string)this["norlerix_com_rexwebservices_www_rexdirect"]; }
        }
    }
}
