/*
 * Exposes whether user data may be edited, and accepts security observers.
 */
using UnityEngine;

namespace PelroDor.Accounts
{
    public interface IUserDataSecurity : IUserDataSecuritySubject
    {
        bool Editable { get; }
    }
}
