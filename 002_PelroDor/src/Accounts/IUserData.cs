/*
 * Read-only view of a user's identity and tokens, which also accepts data observers.
 */
using UnityEngine;

namespace PelroDor.Accounts
{
    public interface IUserData : IUserDataSubject
    {
        string Username { get; }
        string FullName { get; }
        string Email { get;}
        string AccessToken { get; }
        string IDToken { get; }
        string RefreshToken { get; }
    }
}
