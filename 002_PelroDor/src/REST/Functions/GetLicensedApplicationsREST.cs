/*
 * Posts the user's name and token to the "GetLicensedApplications" URL, and the reply is parsed as
 * a GetLicensedApplicationsResponse and handed to responseCallback. RESTService drops a repeat
 * while the first call is in flight, and a network error delivers null.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class GetLicensedApplicationsREST {

        private const string name = "GetLicensedApplications";

        public static void Invoke(GetLicensedApplicationsRequest requestData, Action<object> responseCallback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(GetLicensedApplicationsResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, responseCallback);
        }
    }
}
