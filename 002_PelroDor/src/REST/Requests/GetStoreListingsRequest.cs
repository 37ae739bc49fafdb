/*
 * Body with no fields, sent unchanged with GetStoreListings calls.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class GetStoreListingsRequest {

    }
}
