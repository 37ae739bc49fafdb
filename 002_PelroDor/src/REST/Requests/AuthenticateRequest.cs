using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    /// <summary>
    /// Body with the caller's token and username; field names become the JSON keys.
    /// </summary>
    [Skip]
    public class AuthenticateRequest {

        public string accessToken;
        public string username;

    }
}
