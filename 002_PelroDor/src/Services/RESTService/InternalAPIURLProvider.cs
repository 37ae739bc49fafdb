/*
 * Maps REST function names to URLs, which are copied once from a RESTFunctionList when the
 * provider is constructed.
 */
using System.Collections.Generic;
using PelroDor.REST;
using UnityEngine;
namespace PelroDor.Services.RESTService {
    public class InternalAPIURLProvider {

        RESTFunctionList functionList;

        private Dictionary<string, string> loadedAPIs = new Dictionary<string, string>();

        /// <summary>
        /// Leaves the map empty, so every lookup misses.
        /// </summary>
        protected InternalAPIURLProvider() { }

        public InternalAPIURLProvider(RESTFunctionList functionList) {
            this.functionList = functionList;
            this.LoadAPIs();
        }

        private void LoadAPIs() {
            foreach (RESTFunctionList.FunctionData f in functionList.functions) {
                // A repeated name makes Dictionary.Add throw, which halts construction.
                this.loadedAPIs.Add(f.name, f.url);
            }
        }

        public string GetURL(string restFunctionName) {
            // An unknown name logs an error and returns an empty string instead of throwing.
            if (!this.loadedAPIs.ContainsKey(restFunctionName)) {
                Debug.LogError(string.Format("Attempted to get REST function '{0}' which hasn't been loaded", restFunctionName));
                return "";
            }
            return loadedAPIs[restFunctionName];
        }
    }
}
