using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MediaViewer
{
    /// <summary>
    /// Media options read from settings.xml in the application base directory. One shared copy
    /// is reached through ConfigInstance once Initialize has run.
    /// </summary>
    public class MediaSettings
    {
        internal static readonly string SETTINGS_PATH = AppDomain.CurrentDomain.BaseDirectory + "settings.xml";

        private static MediaSettings _Instance;

        private Config _Config;

        public static Config ConfigInstance
        {
            get { return _Instance._Config; }
        }

        /// <summary>
        /// Makes settings the shared instance and loads its Config.
        /// </summary>
        public static void Initialize(MediaSettings settings)
        {
            _Instance = settings;
            settings.LoadConfig();
        }

        /// <summary>
        /// Reads the file when there is one; a missing or unreadable file leaves a new Config.
        /// Either way CheckConfig fills what is unset or invalid.
        /// </summary>
        private void LoadConfig()
        {
            _Config = new Config();
            if (File.Exists(SETTINGS_PATH))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Config));
                    using (StreamReader reader = File.OpenText(SETTINGS_PATH))
                    using (XmlReader xmlReader = XmlReader.Create(reader, UserConfig.CreateSafeReaderSettings()))
                    {
                        _Config = (Config)serializer.Deserialize(xmlReader);
                    }
                }
                catch (Exception)
                {
                }
            }
            _Config.CheckConfig();
        }
    }
}
