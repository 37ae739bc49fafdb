/*
 * Asset that lists each REST function's name and URL, created from the REST/FunctionList menu.
 */
using System;
using UnityEngine;

namespace PelroDor.REST {
    [CreateAssetMenu(fileName = "FunctionList1", menuName = "REST/FunctionList", order = 1)]
    public class RESTFunctionList : ScriptableObject {
        [Serializable]
        public class FunctionData {
            public string name;
            public string url;
        }

        /// <summary>
        /// InternalAPIURLProvider needs each name here to be unique.
        /// </summary>
        public FunctionData[] functions;
    }
}
