/*
 * Describes one REST call: the API name, the verb, the body object and the type the reply should
 * be parsed into, all set only by the constructor.
 */
using PelroDor.REST.Requests;
using System;

namespace PelroDor.Services.RESTService {
    public class ServiceRequest {
        public string APIName { get; private set; }
        public HTTPRequestType HTTPRequestType { get; private set; }
        public object RequestData { get; private set; }
        public Type ResponseDataType { get; private set; }

        public ServiceRequest(string apiName, HTTPRequestType httpRequestType, object requestData, Type responseDataType) {
            this.APIName = apiName;
            this.HTTPRequestType = httpRequestType;
            this.RequestData = requestData;
            this.ResponseDataType = responseDataType;
        }
        /// <summary>
        /// Reads the runtime type of RequestData, so a null body throws.
        /// </summary>
        public Type GetRequestDataType() {
            return RequestData.GetType();
        }

        /// <summary>
        /// RESTService passes this type to JsonUtility.FromJson.
        /// </summary>
        public Type GetResponseDataType() {
            return ResponseDataType;
        }
    }
}
