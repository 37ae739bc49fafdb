/*
 * Posts the username and password to the "SignIn" URL and has the reply parsed as a
 * SignInResponse. The callback gets that object, or null when the network fails, and RESTService
 * ignores a SignIn while another is still running.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class SignInREST {

        private const string name = "SignIn";

        public static void Invoke(SignInRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(SignInResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
