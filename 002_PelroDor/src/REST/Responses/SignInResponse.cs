/*
 * Sign-in reply: a success flag, access, refresh and id tokens, an expiration value and the email.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class SignInResponse {

        public bool success;
        public string accessToken;
        public string refreshToken;
        public string idToken;
        public int expiration;
        public string email;
    }
}
