/*
 * Sends a sign-up confirmation as a POST to the URL listed under "ConfirmSignUp" and expects a
 * ConfirmSignUpResponse. RESTService passes the callback the parsed reply, or null on a network
 * error, and drops the call if an earlier one is still in flight.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class ConfirmSignUpREST {

        private const string name = "ConfirmSignUp";

        public static void Invoke(ConfirmSignUpRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(ConfirmSignUpResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
