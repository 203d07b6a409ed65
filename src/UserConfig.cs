/*
 * Holds three display switches in one shared instance and loads them from userconfig.xml in the
 * application's base directory. Instance creates the object on first access. LoadConfig replaces
 * that shared object with one read from the file, or resets fields to defaults if reading fails.
 * XML element names follow the field names.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Text;

namespace MediaViewer
{
    public class UserConfig
    {
        private UserConfig()
        {
        }

        [XmlElement]
        public bool EnableStartAnimation = true;

        [XmlElement]
        public bool IsMediaViewOnly = false;

        [XmlElement]
        public bool ShowPQLogo = true;

        internal static readonly string USERCONFIG_PATH = AppDomain.CurrentDomain.BaseDirectory + "userconfig.xml";

        private static UserConfig _Instance;
        public static UserConfig Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new UserConfig();
                }

                return _Instance;
            }
        }

        public void CheckDefault()
        {
            this.EnableStartAnimation = true;
            this.ShowPQLogo = true;
            this.IsMediaViewOnly = false;
        }

        #region XML 序列化与反序列化方法

        /// <summary>
        /// Prohibiting DTDs and clearing the resolver makes the reader reject documents containing
        /// a DTD and stops it loading external resources.
        /// </summary>
        internal static XmlReaderSettings CreateSafeReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }

        public void LoadConfig()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UserConfig));

                using (StreamReader reader = File.OpenText(USERCONFIG_PATH))
                using (XmlReader xmlReader = XmlReader.Create(reader, CreateSafeReaderSettings()))
                {
                    // The object read from the file replaces the shared instance, so Instance
                    // returns it from then on, while the object LoadConfig was called on keeps its
                    // old values.
                    _Instance = (UserConfig)serializer.Deserialize(xmlReader);
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or malformed XML, resets this object's
                // fields to the same values as the field initializers.
                this.CheckDefault();
            }
        }

        private byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        private object DeserializeObject(string pXmlizedString)
        {
            // Reads the string as UTF-8 bytes and deserializes a Config object, not a UserConfig,
            // with the same reader restrictions as LoadConfig.
            XmlSerializer xs = new XmlSerializer(typeof(Config));
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            using (XmlReader xmlReader = XmlReader.Create(memoryStream, CreateSafeReaderSettings()))
            {
                return xs.Deserialize(xmlReader);
            }
        }
        #endregion
    }
}
