/*
 * Release info reply: a version string, a URL and message text.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class GetHubReleaseInfoResponse {

        public string version;
        public string URL;
        public string message;
    }
}
