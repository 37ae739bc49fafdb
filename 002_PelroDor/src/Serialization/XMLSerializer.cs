/*
 * Saves ApplicationInfo arrays as XML and loads them back into a dictionary keyed by id.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using PelroDor.REST.Responses;
namespace PelroDor.Serialization {
    public static class XMLSerializer {

        public static void SerializeApplications(TextWriter writer, ApplicationInfo[] applications) {
            new XmlSerializer(typeof(ApplicationInfo[])).Serialize(writer, applications);
        }

        public static void DeserializeApplications(TextReader reader, Dictionary<int, ApplicationInfo> dictionary) {
            // The dictionary is cleared first, so a failed read still leaves it empty.
            dictionary.Clear();
            // DTDs are refused and no resolver is set, so external entities are never fetched.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            ApplicationInfo[] apps = (ApplicationInfo[])new XmlSerializer(typeof(ApplicationInfo[])).Deserialize(XmlReader.Create(reader, settings));
            foreach (ApplicationInfo info in apps) {
                // An entry with a repeated id overwrites the earlier one, so the last one wins.
                dictionary[info.id] = info;
            }
        }
    }
}
