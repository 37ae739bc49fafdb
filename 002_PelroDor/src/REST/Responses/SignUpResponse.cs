/*
 * Sign-up reply that holds only a success flag.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class SignUpResponse {
        public bool success;
    }
}
