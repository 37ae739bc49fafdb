/*
 * Keeps named settings in memory and mirrors them to an XML file under the application's data
 * folder. The constructor reads the file into the dictionary, then fills in a default for one key,
 * which writes the file back. Every SetConfigurationItem call rewrites the whole file from the
 * dictionary, so memory and disk match after each set. Reads go through ConfigurationItem, whose
 * typed accessors return zero or empty instead of converting. A missing key yields a
 * NullConfigurationItem with the same fallbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace PelroDor.Settings
{
    public class Configuration
    {
        private readonly string ConfigurationPath;
        /// <summary>
        /// Maps each key to its current value; it is replaced wholesale on load and written out in
        /// full on every set.
        /// </summary>
        Dictionary<string, ConfigurationItem> configuration;

        public Configuration()
        {
            ConfigurationPath = Application.dataPath + "/Config.xml";
            configuration = new Dictionary<string, ConfigurationItem>();

            // Loading must come first because Deserialize clears the dictionary, so anything set
            // earlier would be lost.
            LoadConfiguration();
            // The default applies only when no indicator_delay was saved.
            if (!configuration.ContainsKey("indicator_delay"))
                SetConfigurationItem("indicator_delay", 1f);    //Applies default local storage settings.
        }

        /// <summary>
        /// Retrieves a configuration item with associated key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>If a key doesn't exist it generates a Null Configuration item and returns that instead.</returns>
        public ConfigurationItem GetConfigurationItem(string key)
        {
            // The fallback is a fresh object on each call and is never stored, so the key stays
            // absent and a later Get logs again.
            if (!configuration.ContainsKey(key))
            {
                Debug.Log(String.Format("Attempted to load configuration item that does not exist -> {0}", key));
                return new NullConfigurationItem();
            }

            return configuration[key];
        }

        public void SetConfigurationItem(string key, object value)
        {
            if (configuration.ContainsKey(key))
            {
                // Each set replaces the item rather than changing it, so references handed out
                // earlier keep the old value.
                configuration[key] = new ConfigurationItem(value);
            }
            else
            {
                configuration.Add(key, new ConfigurationItem(value));
            }

            // Saves synchronously on every call, so setting several keys writes the file several
            // times.
            SaveConfiguration();
        }

        private void LoadConfiguration()
        {
            // With no file the dictionary stays empty, and the constructor's default becomes the
            // first thing saved.
            if (!File.Exists(ConfigurationPath))
            {
                Debug.Log("Configuration path does not exist.");
                return;
            }

            using (TextReader reader = File.OpenText(ConfigurationPath))
            {
                Deserialize(reader, configuration);
            }
        }


        private void SaveConfiguration()
        {
            using (TextWriter writer = File.CreateText(ConfigurationPath))
            {
                Serialize(writer, configuration);
            }
        }
        /// <summary>
        /// Serializes the dictionary into a List of ConfigurationEntry objects. Uses an XmlSerializer
        /// for saving configuration data.
        /// </summary>
        static void Serialize(TextWriter writer, Dictionary<string, ConfigurationItem> dictionary)
        {
            var entries = new List<ConfigurationEntry>(dictionary.Count);
            foreach (string key in dictionary.Keys)
            {
                // Only the raw value object is written; its runtime type matters because the As
                // accessors compare types exactly.
                entries.Add(new ConfigurationEntry(key, dictionary[key].GetValue()));
            }

            var serializer = new XmlSerializer(typeof(List<ConfigurationEntry>));
            serializer.Serialize(writer, entries);
        }


        /// <summary>
        /// Deserializes an XmlSerialized list of ConfigurationEntry objects into a Dictionary of ConfigurationItems.
        /// </summary>
        static void Deserialize(TextReader reader, Dictionary<string, ConfigurationItem> dictionary)
        {
            // Cleared first so that keys missing from the file do not survive a reload.
            dictionary.Clear();

            var serializer = new XmlSerializer(typeof(List<ConfigurationEntry>));
            // Prohibit makes a file containing a DTD fail to parse, and the null resolver stops
            // external references from being fetched; parse errors are not caught here.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            List<ConfigurationEntry> entries;
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                entries = (List<ConfigurationEntry>) serializer.Deserialize(xmlReader);
            }
            foreach (var entry in entries)
            {
                // Indexer assignment means a key repeated in the file keeps its last value instead
                // of throwing.
                dictionary[entry.ConfigurationItem] = new ConfigurationItem(entry.Value);
            }
        }
                
        /// <summary>
        /// XmlSerializer needs this public type, its parameterless constructor and its public
        /// fields; the field ConfigurationItem holds the key and Value holds the setting.
        /// </summary>
        public class ConfigurationEntry
        {
            public string ConfigurationItem;
            public object Value;

            public ConfigurationEntry()
            {
            }

            public ConfigurationEntry(string configurationItem, object value)
            {
                this.ConfigurationItem = configurationItem;
                this.Value = value;
            }
        }
    }

    public class ConfigurationItem
    {
        private object value;

        public ConfigurationItem()
        {
        }
        public ConfigurationItem(object obj)
        {
            this.value = obj;
        }
        /// <summary>
        /// Matches the exact runtime type with no conversion: a value saved as 1f and read through
        /// AsInt logs and returns 0.
        /// </summary>
        public virtual int AsInt()
        {
            if (value.GetType() != typeof(int))
            {
                Debug.Log(String.Format("Attempted to obtain configuration value as incorrect type, value is of type: {0}, but requested: int", value.GetType().ToString()));
                return 0;
            }
            return (int)value;
        }
        public virtual string AsString()
        {
            if (value.GetType() != typeof(string))
            {
                Debug.Log(String.Format("Attempted to obtain configuration value as incorrect type, value is of type: {0}, but requested: String", value.GetType().ToString()));
                return "";
            }
            return (string)value;
        }
        public virtual float AsFloat()
        {
            if (value.GetType() != typeof(float))
            {
                Debug.Log(String.Format("Attempted to obtain configuration value as incorrect type, value is of type: {0}, but requested: float", value.GetType().ToString()));
                return 0;
            }
            return (float)value;
        }

        public virtual object GetValue()
        {
            return value;
        }
    }

    /// <summary>
    /// Returned for missing keys; every accessor ignores any stored value and returns 0, an empty
    /// string or 0f, and GetValue returns a boxed int 0.
    /// </summary>
    public class NullConfigurationItem : ConfigurationItem
    {
        public NullConfigurationItem(object obj) : base(obj)
        {
            
        }

        public NullConfigurationItem()
        {
            
        }
        public override int AsInt()
        {
            return 0;
        }
        public override string AsString()
        {
            return "";
        }
        public override float AsFloat()
        {
            return 0f;
        }

        public override object GetValue()
        {
            return 0;
        }
    }
}
