/*
 * Sends REST calls described by ServiceRequest objects and returns the parsed replies through
 * callbacks. Start builds the URL map from the function list, so Construct, if used, must come
 * before Start. PerformRequest lets only one call per API name and verb run at a time. A coroutine
 * then sends the request data as JSON, waits, parses the reply into the request's response type,
 * frees the slot and calls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelroDor.REST;
using UnityEngine;
using UnityEngine.Networking;

namespace PelroDor.Services.RESTService {
    public class RESTService : Singleton<RESTService> {

        [SerializeField]
        private RESTFunctionList functionList;

        private InternalAPIURLProvider _urlProvider;

        /// <summary>
        /// Replaces the inspector's list, and has effect only before Start reads it.
        /// </summary>
        public void Construct(RESTFunctionList functionList) {
            this.functionList = functionList;
        }

        private void Start() {
            _urlProvider = new InternalAPIURLProvider(functionList);
        }

        
        public void PerformRequest(ServiceRequest request, Action<object> callback) {
            if (!AddRequest(request)) {
                return;
            }
            
            // Any verb other than POST and GET is sent as GET.
            switch (request.HTTPRequestType) {
                case HTTPRequestType.POST: 
                    StartCoroutine(PerformHttpRequest(request, callback, UnityWebRequest.kHttpVerbPOST));
                    break;
                case HTTPRequestType.GET: 
                    StartCoroutine(PerformHttpRequest(request, callback, UnityWebRequest.kHttpVerbGET));
                    break;
                default: 
                    StartCoroutine(PerformHttpRequest(request, callback, UnityWebRequest.kHttpVerbGET));
                    break;
            }
        }

        private IEnumerator PerformHttpRequest(ServiceRequest request, Action<object> callback, string httpVerb) {

            UnityWebRequest webRequest = new UnityWebRequest() {
                method = httpVerb,
                uri = new Uri(_urlProvider.GetURL(request.APIName))
            };
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            // RequestData is serialized with Unity's JsonUtility, so its public fields become the
            // JSON keys, and the text is sent as UTF-8.
            string jsonRequest = JsonUtility.ToJson(request.RequestData);
            var body = System.Text.Encoding.UTF8.GetBytes(jsonRequest);
            webRequest.uploadHandler = new UploadHandlerRaw(body);
            webRequest.SetRequestHeader("Content-Type", "application/json");
            // The coroutine pauses here until the request completes or fails.
            yield return webRequest.SendWebRequest();

            // Parsed before the error check; a body that is not JSON, such as an error page,
            // leaves the response null.
            object response = null;
            try {
                response = JsonUtility.FromJson(webRequest.downloadHandler.text, request.GetResponseDataType());
            } catch (ArgumentException) {
            }

            // The slot is freed before the callback runs, so the callback can start the same call
            // again.
            RemoveRequestInProgress(request);

            // Network errors and bodies that are not JSON give null; HTTP error codes still pass the
            // parsed body to the callback.
            if (webRequest.isNetworkError) {
                callback(null);
                webRequest.Dispose();
                yield break;
            }
            callback(response);

            webRequest.Dispose();
        }


        /// <summary>
        /// Keyed by API name and then by verb. Inner entries are removed when a call ends, while
        /// outer keys stay.
        /// </summary>
        private readonly Dictionary<string, Dictionary<HTTPRequestType, ServiceRequest>> _requestsInProgress = 
            new Dictionary<string, Dictionary<HTTPRequestType, ServiceRequest>>();
        private bool AddRequest(ServiceRequest request) {
            if (_requestsInProgress.ContainsKey(request.APIName)) {
                // For example, while a SignIn POST is in flight a second SignIn POST returns false
                // here, so it is never sent and its callback never runs; a SignIn GET would still
                // go through.
                if (_requestsInProgress[request.APIName].ContainsKey(request.HTTPRequestType)) {
                    Debug.Log(string.Format("Request attempted while request of samesignature still in progress: {0}:{1}",
                                request.HTTPRequestType,
                                request.APIName));
                    return false;
                }
            } else {
                _requestsInProgress.Add(request.APIName, new Dictionary<HTTPRequestType, ServiceRequest>());
            }
            _requestsInProgress[request.APIName].Add(request.HTTPRequestType, request);
            return true;
        }
        private void RemoveRequestInProgress(ServiceRequest request) {
            _requestsInProgress[request.APIName].Remove(request.HTTPRequestType);
        }
    }
}
