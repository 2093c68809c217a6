// Stand-in: the app's settings in isolated storage. One dictionary per app run, loaded from a file in the phone's
// storage folder and written whole by Save(), each value with its type name, through DataContractSerializer.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        static string folder;
        static IsolatedStorageSettings current;

        /// <summary>
        /// These values reach the file only through Save(); the phone also saves the settings when
        /// the app closes.
        /// </summary>
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (current == null)
                {
                    current = new IsolatedStorageSettings();
                    current.Load();
                }
                return current;
            }
        }

        static string FilePath
        {
            get { return Path.Combine(folder, "settings.xml"); }
        }

        internal static void NewRun(string storage)
        {
            folder = storage;
            current = null;
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public void Clear()
        {
            values.Clear();
        }

        public void Save()
        {
            Directory.CreateDirectory(folder);
            using (XmlWriter writer = XmlWriter.Create(FilePath, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("settings");
                foreach (KeyValuePair<string, object> pair in values)
                {
                    writer.WriteStartElement("setting");
                    writer.WriteAttributeString("key", pair.Key);
                    writer.WriteAttributeString("type", pair.Value.GetType().AssemblyQualifiedName);
                    new DataContractSerializer(pair.Value.GetType()).WriteObject(writer, pair.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        void Load()
        {
            if (!File.Exists(FilePath))
                return;
            foreach (XElement setting in XDocument.Load(FilePath).Root.Elements())
                using (XmlReader reader = setting.Elements().First().CreateReader())
                    values[(string)setting.Attribute("key")] = new DataContractSerializer(Type.GetType((string)setting.Attribute("type"))).ReadObject(reader);
        }
    }
}
