/*
 * Body with the username and access token, both of which start empty rather than null.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class GetLicensedApplicationsRequest {

        public string username = "";
        public string accessToken = "";
    }
}
