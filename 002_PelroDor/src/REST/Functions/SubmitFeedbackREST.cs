/*
 * Posts a feedback subject and body, with the user's token and name, to the "SubmitFeedback" URL
 * and expects a SubmitFeedbackResponse. The callback gets that object or null, and a call that
 * overlaps an unfinished one is dropped.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class SubmitFeedbackREST {

        private const string name = "SubmitFeedback";

        public static void Invoke(SubmitFeedbackRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(SubmitFeedbackResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
