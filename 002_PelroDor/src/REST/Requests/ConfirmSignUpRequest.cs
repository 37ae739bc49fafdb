/*
 * Body pairing a username with the code that confirms a sign-up.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class ConfirmSignUpRequest {
        public string username;
        public string confirmationCode;
    }
}
