/*
 * Licensed applications reply: an ApplicationInfo array, a success flag and a message.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class GetLicensedApplicationsResponse {

        public ApplicationInfo[] applications;
        public bool success;

        public string message;
    }
}
