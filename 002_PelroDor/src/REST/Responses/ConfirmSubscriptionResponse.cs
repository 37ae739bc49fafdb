/*
 * Reply to ConfirmSubscription: a success flag and a server message.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class ConfirmSubscriptionResponse {
        public string message;
        public bool success;
    }
}
