/*
 * Reply to ConfirmSignUp that says only whether it succeeded.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class ConfirmSignUpResponse {
        public bool success;
    }
}
