/*
 * Empty body; Create returns a fresh instance for calls that need no data.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class NullRequest {

        public static NullRequest Create() {
            return new NullRequest();
        }
    }
}
