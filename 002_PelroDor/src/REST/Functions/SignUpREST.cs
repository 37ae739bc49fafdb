/*
 * Posts the email and password for a new account to the "SignUp" URL and expects a SignUpResponse.
 * The callback is given the parsed reply, or null on a network failure, and is skipped entirely if
 * another SignUp is in flight.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class SignUpREST {

        private const string name = "SignUp";

        public static void Invoke(SignUpRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(SignUpResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
