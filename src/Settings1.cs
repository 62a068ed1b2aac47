/*
 * Typed wrapper over ApplicationSettingsBase. Each property reads and writes a named user-scoped
 * value. Until a value has been saved, the property falls back to the string in its
 * DefaultSettingValue, converted to the property's type.
 */
using System.Configuration;

namespace MotoTRBO_OpenTrack
{
    // User settings, saved by Save() and read back at the next start.
    internal sealed class Settings1 : ApplicationSettingsBase
    {
        /// <summary>
        /// A single instance, wrapped by Synchronized for thread-safe access, is shared through
        /// Default.
        /// </summary>
        private static Settings1 defaultInstance = (Settings1)Synchronized(new Settings1());

        public static Settings1 Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting, DefaultSettingValue("192.168.10.1")]
        public string IpRadio
        {
            // The indexer key must equal the property name; any other key makes the lookup throw
            // SettingsPropertyNotFoundException.
            get { return (string)this["IpRadio"]; }
            set { this["IpRadio"] = value; }
        }

        /// <summary>
        /// RedeCAI is declared as a string, so its default "12" stays text; TempoAtualiza's "30"
        /// becomes an int.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("12")]
        public string RedeCAI
        {
            get { return (string)this["RedeCAI"]; }
            set { this["RedeCAI"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("30")]
        public int TempoAtualiza
        {
            get { return (int)this["TempoAtualiza"]; }
            set { this["TempoAtualiza"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoConecInit
        {
            get { return (bool)this["AutoConecInit"]; }
            set { this["AutoConecInit"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoZoomMovel
        {
            get { return (bool)this["AutoZoomMovel"]; }
            set { this["AutoZoomMovel"] = value; }
        }

        /// <summary>
        /// The start position is in decimal degrees, with negative values for south and west.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-23.5505")]
        public double LatInit
        {
            get { return (double)this["LatInit"]; }
            set { this["LatInit"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("-46.6333")]
        public double LngInit
        {
            get { return (double)this["LngInit"]; }
            set { this["LngInit"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("12")]
        public decimal ZoomInit
        {
            get { return (decimal)this["ZoomInit"]; }
            set { this["ZoomInit"] = value; }
        }
    }
}
