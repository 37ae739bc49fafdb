/*
 * Posts a subscription confirmation to the "ConfirmSubscription" URL and has RESTService parse the
 * reply as a ConfirmSubscriptionResponse. While an earlier ConfirmSubscription POST is unfinished,
 * a new call is ignored and its callback never runs.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class ConfirmSubscriptionREST {

        private const string name = "ConfirmSubscription";

        public static void Invoke(ConfirmSubscriptionRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(ConfirmSubscriptionResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
