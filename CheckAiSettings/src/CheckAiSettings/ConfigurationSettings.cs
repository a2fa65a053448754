#pragma warning disable 1591

namespace CheckAiSettings {
    public class ConfigurationSettings {
        private CheckAiSettingsXSD _settings;

        /// <remarks/>
        public CheckAiSettingsXSD CheckAiSettings {
            get {
                return _settings;
            }
        }

        public ConfigurationSettings(string strSettingFilePath) {
            // Throws if the file is missing. It is opened for reading only, so a read-only settings
            // file, or one that another reader holds open, loads too.
            using (var objFileStream = System.IO.File.OpenRead(strSettingFilePath)) {
                var objXmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(CheckAiSettingsXSD));
                // The file must match the schema of CheckAiSettingsXSD, or Deserialize throws
                // InvalidOperationException.
                _settings = (CheckAiSettingsXSD) objXmlSerializer.Deserialize(objFileStream);
            }
        }
    }
}

#pragma warning restore 1591
