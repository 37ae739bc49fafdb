/*
 * Reply type for GetStoreListings, which declares no fields.
 */
using Beebyte.Obfuscator;

namespace PelroDor.REST.Responses {
    [Skip]
    class GetStoreListingsResponse {
    }
}
