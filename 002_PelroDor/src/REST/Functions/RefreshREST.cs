/*
 * Posts the refresh token and username to the "Refresh" URL and expects a RefreshResponse carrying
 * new tokens. The callback receives that object, or null on a network error. A second Refresh sent
 * before the first returns is dropped.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class RefreshREST {

        private const string name = "Refresh";

        public static void Invoke(RefreshRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(RefreshResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
