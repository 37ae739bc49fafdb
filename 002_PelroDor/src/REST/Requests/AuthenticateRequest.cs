using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    /// <summary>
    /// Readonly fields are never set here and JsonUtility does not serialize them.
    /// </summary>
    [Skip]
    public class AuthenticateRequest {

        public readonly string accessToken;
        public readonly string username;

    }
}
