/*
 * Body for confirming a subscription: both token fields, the username, and the agreement and
 * listing IDs.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class ConfirmSubscriptionRequest {

        public string pAccessToken;
        public string accessToken;
        public string username;
        public string agreementID;
        public string listingID;
    }
}
