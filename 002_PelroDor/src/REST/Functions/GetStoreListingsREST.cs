/*
 * Posts a GetStoreListingsRequest, which has no fields, to the "GetStoreListings" URL and expects
 * a GetStoreListingsResponse back. RESTService calls back with the parsed object, or with null on
 * a network failure, and ignores overlapping calls.
 */
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using System;
namespace PelroDor.REST.Functions {
    public static class GetStoreListingsREST {


        private const string name = "GetStoreListings";

        public static void Invoke(GetStoreListingsRequest requestData, Action<object> callback) {
            ServiceRequest request = new ServiceRequest(name,
                                                        HTTPRequestType.POST,
                                                        requestData,
                                                        typeof(GetStoreListingsResponse));
            Singleton<PelroDor.Services.RESTService.RESTService>.Instance.PerformRequest(request, callback);
        }
    }
}
