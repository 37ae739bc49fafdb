/*
 * Asks for release info by posting an empty NullRequest body to the "GetHubReleaseInfo" URL. The
 * callback gets a GetHubReleaseInfoResponse, or null after a network error or an unparseable body,
 * and is not called at all if the same call is still pending.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class GetHubReleaseInfoREST {

        private const string name = "GetHubReleaseInfo";

        public static void Invoke(Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        NullRequest.Create(),
                                                        typeof(GetHubReleaseInfoResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
