/*
 * Sign-up body whose JsonProperty attributes give Json.NET the lower-case keys "email" and
 * "password".
 */
using Newtonsoft.Json;
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class SignUpRequest {

        [JsonProperty("email")]
        public string Email;

        [JsonProperty("password")]
        public string Password;

    }
}
