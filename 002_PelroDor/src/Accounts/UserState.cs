/*
 * States an account can be in; AccountManagement stores one on the user and broadcasts changes.
 */
using Beebyte.Obfuscator;

namespace PelroDor.Accounts
{
    [Skip]
    public enum UserState
    {
        SignedOut,
        Unconfirmed,
        SignedIn
    }
}
