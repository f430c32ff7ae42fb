/*
 * Shared holder for environment settings: fixed firmware file names and version strings, plus the
 * set of available environments. The firmware getters return constants, with separate files for
 * the F4 and H7 variants, and EnvironmentConfigUrl returns an empty string.
 */
using Newtonsoft.Json;

namespace Mobile.Common.Model.Config.Environment
{
    public class EnvironmentConfig
    {
        private static readonly EnvironmentConfig _instance = new EnvironmentConfig();

        public string EnvironmentConfigUrl
        {
            get {
                return "";
            }
        }

        public string FirmwareBinaryUrlF4
        {
            get
            {
                return "firmware_1.2.1.bin";
            }
        }
        
        public string FirmwareBinaryCPUF4_Url
        {
            get
            {
                return "fw1.2.1_F4.bin";
            }
        }
        
        public string FirmwareBinaryUrlH7
        {
            get
            {
                return "firmware_1.2.11.bin";
            }
        }
        
        public string FirmwareBinaryCPUH7_Url
        {
            get
            {
                return "fw1.2.11_H7.bin";
            }
        }

        public string FirmwareReleaseNotesUrl
        {
            get {
                return "release-notes-1.2-11.txt";
            }
        }

        public string FirmwareVersion
        {
            get
            {
                return "1.2.11";
            }
        }

        /// <summary>
        /// Starts as an empty AvailableEnvironmentConfig; ModelValue ignores null assignments.
        /// </summary>
        private ModelValue<AvailableEnvironmentConfig> _environments = new ModelValue<AvailableEnvironmentConfig>();

        private EnvironmentConfig() { }

        public static EnvironmentConfig Instance
        {
            get { return _instance; }
        }


        /// <summary>
        /// Because All is compared by reference, assigning an object with a different All
        /// dictionary always counts as a change and notifies listeners.
        /// </summary>
        public AvailableEnvironmentConfig Environments
        {
            get { return _environments.Value; }
            set { _environments.Value = value; }
        }
    }
}
