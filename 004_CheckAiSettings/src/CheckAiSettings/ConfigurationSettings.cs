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
            // FileMode.Open throws if the file is missing, and this opens for read and write, so a
            // read-only or locked settings file fails here.
            using (var objFileStream = System.IO.File.Open(strSettingFilePath, System.IO.FileMode.Open)) {
                var objXmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(CheckAiSettingsXSD));
                // The file must match the schema of CheckAiSettingsXSD, or Deserialize throws
                // InvalidOperationException.
                _settings = (CheckAiSettingsXSD) objXmlSerializer.Deserialize(objFileStream);
            }
        }
    }
}

#pragma warning restore 1591
