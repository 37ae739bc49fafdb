/*
 * Refresh reply: new access and id tokens, a success flag and expiresIn.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class RefreshResponse {

        public string accessToken;
        public string idToken;
        public bool success;

        public int expiresIn;
    }
}
