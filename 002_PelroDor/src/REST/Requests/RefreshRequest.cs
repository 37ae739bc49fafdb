/*
 * Body with the refresh token and username used to get new tokens.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class RefreshRequest {

        public string refreshToken;
        public string username;
    }
}
