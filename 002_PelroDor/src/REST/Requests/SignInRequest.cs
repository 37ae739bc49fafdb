/*
 * Body with the username and password that are sent to sign in.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class SignInRequest {

        public string username;
        public string password;

    }
}
