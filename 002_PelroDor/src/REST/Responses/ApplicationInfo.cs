/*
 * Describes one application by its id, name, version, download url and local storage folder. It is
 * filled either from a SimpleJSON node or by serializers through the parameterless constructor and
 * public fields.
 */
using System;
using UnityEngine;
using SimpleJSON;
using PelroDor.Versioning;
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Serializable, Skip]
    public class ApplicationInfo {

        /// <summary>
        /// Reads only id, name, version and url, so storageLocation stays null.
        /// </summary>
        public ApplicationInfo(JSONNode node) {
            this.id = node["id"].AsInt;
            this.name = (string)node["name"];
            this.version = (string)node["version"];
            this.url = (string)node["url"];

        }

        public ApplicationInfo() { }

        [SerializeField]
        public int id;
        [SerializeField]
        public string name;
        [SerializeField]
        public string version;
        [SerializeField]
        public string url;
        [SerializeField]
        public string storageLocation;

        public bool IsNewerVersion(string possibleNewerVersion) {
            return Versioning.Versioning.IsNewerVersion(version, possibleNewerVersion);
        }

        /// <summary>
        /// The hash uses only id, so two entries with the same id hash alike.
        /// </summary>
        public override int GetHashCode() {
            return id.GetHashCode();
        }
    }
}
