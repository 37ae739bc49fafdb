/*
 * Reply to an authenticate call, holding only a success flag.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class AuthenticateResponse {

        public bool success;
    }
}
